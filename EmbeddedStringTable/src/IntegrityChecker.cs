using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Derives a 64-bit value from the assembly's identity and the metadata tokens of its own types,
/// and keeps it enciphered in protectedToken.
/// </summary>
internal static class IntegrityChecker
{
    private static ProtectedLong protectedToken = new ProtectedLong();

    /// <summary>
    /// Callers outside this assembly, or that fail the stack check, get 0. A stored 0 also means
    /// not yet computed, so a result of 0 would be recomputed on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeIntegrityToken()
    {
        if (Assembly.GetCallingAssembly() != typeof(IntegrityChecker).Assembly || !IsTrustedCaller())
        {
            return 0L;
        }

        lock (protectedToken)
        {
            long token = protectedToken.DecryptValue();
            if (token == 0L)
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                List<byte> bytes = new List<byte>();
                AssemblyName assemblyName;
                try
                {
                    assemblyName = executingAssembly.GetName();
                }
                catch
                {
                    assemblyName = new AssemblyName(executingAssembly.FullName);
                }

                byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                {
                    publicKeyToken = null;
                }

                if (publicKeyToken != null)
                {
                    bytes.AddRange(publicKeyToken);
                }

                // UTF-16 bytes of the name, so renaming the assembly changes the token.
                bytes.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                int typeToken = GetMetadataToken(typeof(IntegrityChecker));
                int stageToken = ChecksumStageA.Compute();
                // The two tokens' bytes are interleaved. The order must stay exactly as it is to
                // reproduce the same token.
                bytes.Add((byte) (typeToken >> 24));
                bytes.Add((byte) (stageToken >> 16));
                bytes.Add((byte) (typeToken >> 8));
                bytes.Add((byte) stageToken);
                bytes.Add((byte) (typeToken >> 16));
                bytes.Add((byte) (stageToken >> 8));
                bytes.Add((byte) typeToken);
                bytes.Add((byte) (stageToken >> 24));
                int count = bytes.Count;
                ulong hash = 0uL;
                for (int index = 0; index != count; index++)
                {
                    hash += bytes[index];
                    // Arithmetic on ulong wraps around, and every step depends on the bytes before
                    // it.
                    hash += hash << 20;
                    hash ^= hash >> 12;
                    // Each byte is cleared once it has been consumed.
                    bytes[index] = 0;
                }

                hash += hash << 6;
                hash ^= hash >> 22;
                hash += hash << 30;
                token = (long) hash;
                token ^= 3233516212625248226L;
                protectedToken.EncryptValue(token);
            }

            return token;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        if (!IsCalledFromOwnAssembly())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Frame 0 is this method, frame 1 IsTrustedCaller, frame 2 the guarded method, and frame 3 its
    /// caller. NoInlining on all of them keeps that count valid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCalledFromOwnAssembly()
    {
        StackTrace stackTrace = new StackTrace();
        StackFrame stackFrame = stackTrace.GetFrame(3);
        MethodBase methodBase = stackFrame != null ? stackFrame.GetMethod() : null;
        Type type = methodBase != null ? methodBase.DeclaringType : null;
        if (type == typeof(RuntimeMethodHandle))
        {
            return false;
        }

        if (type == null)
        {
            return false;
        }

        if (type.Assembly != typeof(IntegrityChecker).Assembly)
        {
            return false;
        }

        return true;
    }

    private static int GetMetadataToken(Type type)
    {
        return type.MetadataToken;
    }

    /// <summary>
    /// The stage classes call each other in the order A, E, F, D, C, B. B calls none of them, so
    /// the recursion ends. Adding, removing or reordering types changes their metadata tokens and
    /// thus the final token.
    /// </summary>
    private sealed class ChecksumStageA
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return BitMixer.XorWithSubtraction(
                BitMixer.SubtractWithXor(GetMetadataToken(typeof(ChecksumStageC)),
                    BitMixer.XorWithSubtraction(GetMetadataToken(typeof(ChecksumStageA)),
                        GetMetadataToken(typeof(ChecksumStageF)))),
                ChecksumStageE.Compute());
        }
    }

    private sealed class ChecksumStageB
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return BitMixer.XorWithSubtraction(GetMetadataToken(typeof(ChecksumStageB)),
                BitMixer.XorWithDifference(GetMetadataToken(typeof(ChecksumStageA)),
                    BitMixer.SubtractWithXor(GetMetadataToken(typeof(ChecksumStageC)),
                        BitMixer.XorWithSubtraction(GetMetadataToken(typeof(ChecksumStageD)),
                            BitMixer.XorWithDifference(GetMetadataToken(typeof(ChecksumStageF)),
                                GetMetadataToken(typeof(ChecksumStageE)))))));
        }
    }

    private sealed class ChecksumStageC
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return BitMixer.XorWithDifference(GetMetadataToken(typeof(ChecksumStageD)),
                GetMetadataToken(typeof(ChecksumStageB)) ^
                BitMixer.SubtractWithXor(GetMetadataToken(typeof(ChecksumStageC)),
                    BitMixer.XorWithSubtraction(GetMetadataToken(typeof(ChecksumStageE)),
                        ChecksumStageB.Compute())));
        }
    }

    private sealed class ChecksumStageD
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return unchecked(
                BitMixer.XorWithSubtraction(
                    BitMixer.XorWithDifference(ChecksumStageC.Compute() ^ -~-~~-(-~~-527758445),
                        GetMetadataToken(typeof(ChecksumStageB))),
                    BitMixer.SubtractWithXor(GetMetadataToken(typeof(ChecksumStageA)) ^ GetMetadataToken(typeof(ChecksumStageE)),
                        ~-(-~~-~-(-~~-250454870)))));
        }
    }

    /// <summary>
    /// Keeps a long as two ints mixed by 32 Feistel-style rounds with a fixed key. The decrypt
    /// routine must run the rounds in reverse, starting from the sum the encrypt routine ends with.
    /// Changing the rounds, key or delta on one side only breaks the round trip.
    /// </summary>
    private sealed class ProtectedLong
    {
        private int low;

        private int high;

        /// <summary>
        /// Stores an enciphered 0, which ComputeIntegrityToken reads as not yet computed.
        /// </summary>
        internal ProtectedLong()
        {
            this.EncryptValue(0L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long DecryptValue()
        {
            // Callers that fail these checks get a fixed nonzero value instead of the stored one.
            if (Assembly.GetCallingAssembly() != typeof(ProtectedLong).Assembly)
            {
                return 2918384L;
            }

            if (!IntegrityChecker.IsTrustedCaller())
            {
                return 2918384L;
            }

            int[] key = new int[4];
            key[3] = 0x44444444;
            key[1] = 0x22222222;
            key[2] = 0x33333333;
            key[0] = 0x11111111;
            int first = this.low;
            int second = this.high;
            int delta = unchecked(-~~-(-~-~~1640531528));
            int sum = unchecked(-~-~-~~-~-~957401312);
            for (int round = 0; round != 32; round++)
            {
                second -= (first << 4 ^ first >> 5) + first ^ sum + key[sum >> 11 & 3];
                sum -= delta;
                first -= (second << 4 ^ second >> 5) + second ^ sum + key[sum & 3];
            }

            for (int i = 0; i != 4; i++)
            {
                key[i] = 0;
            }

            // The cast through uint stops sign extension from overwriting the high half.
            ulong value = (ulong) second << 32;
            value |= (uint) first;
            return (long) value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EncryptValue(long value)
        {
            // Callers that fail these checks leave the stored value unchanged.
            if (Assembly.GetCallingAssembly() != typeof(ProtectedLong).Assembly)
            {
                return;
            }

            if (!IntegrityChecker.IsTrustedCaller())
            {
                return;
            }

            int[] key = new int[4];
            key[1] = 0x22222222;
            key[0] = 0x11111111;
            key[2] = 0x33333333;
            key[3] = 0x44444444;
            int delta = unchecked(-~~-~-~-~-~1640531523);
            // The low half goes to first and the high half to second, mirroring DecryptValue.
            int first = (int) value;
            int second = (int) (value >> 32);
            int sum = 0;
            for (int round = 0; round != 32; round++)
            {
                first += (second << 4 ^ second >> 5) + second ^ sum + key[sum & 3];
                sum += delta;
                second += (first << 4 ^ first >> 5) + first ^ sum + key[sum >> 11 & 3];
            }

            for (int i = 0; i != 4; i++)
            {
                key[i] = 0;
            }

            this.low = first;
            this.high = second;
        }
    }

    private sealed class ChecksumStageE
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return BitMixer.XorWithDifference(GetMetadataToken(typeof(ChecksumStageE)),
                BitMixer.XorWithSubtraction(
                    BitMixer.SubtractWithXor(GetMetadataToken(typeof(ChecksumStageF)),
                        GetMetadataToken(typeof(ChecksumStageA))),
                    BitMixer.XorWithSubtraction(GetMetadataToken(typeof(ChecksumStageD)) ^ ~unchecked(-~-(-~~-~-~612202984)),
                        ChecksumStageF.Compute())));
        }
    }

    private sealed class ChecksumStageF
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Compute()
        {
            return BitMixer.SubtractWithXor(
                BitMixer.SubtractWithXor(ChecksumStageD.Compute(),
                    BitMixer.XorWithDifference(GetMetadataToken(typeof(ChecksumStageF)), ChecksumStageC.Compute())),
                GetMetadataToken(typeof(ChecksumStageE)));
        }
    }

    /// <summary>
    /// These rely on int arithmetic wrapping around. Under checked arithmetic they would throw
    /// OverflowException.
    /// </summary>
    private static class BitMixer
    {
        internal static int XorWithDifference(int first, int second)
        {
            // Subtraction binds tighter than ^, so this is first ^ (second - constant).
            return first ^ second - unchecked(-~~-(-~-~~-1640525674));
        }

        internal static int SubtractWithXor(int first, int second)
        {
            // Evaluates as (first - constant) ^ (second + constant).
            return unchecked(first - -~-~-~~-(-~~1143919863) ^ second + -~~-(-~-~~953122915));
        }

        internal static int XorWithSubtraction(int first, int second)
        {
            // Evaluates as first ^ ((second - constant) ^ (first - second)).
            return first ^ (second - ~unchecked(-(-~-~~-(-~~248221565))) ^ first - second);
        }
    }
}
