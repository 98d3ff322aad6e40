// Build step: takes a BouncyCastle DLL and writes it out as the library the product compiles against:
// namespace Org.BouncyCastle -> Lorbenia.Beldebex.BCCrypto (types and resource names), internal types and
// members made public, assembly renamed, strong name dropped.
// Usage: BCCryptoRename <input.dll> <output.dll> <assembly name>
using System;
using System.Linq;
using Mono.Cecil;

namespace BCCryptoRename
{
    internal static class Program
    {
        private const string OldNs = "Org.BouncyCastle";
        private const string NewNs = "Lorbenia.Beldebex.BCCrypto";

        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: BCCryptoRename <input.dll> <output.dll> <assembly name>");
                return 2;
            }
            using (var asm = AssemblyDefinition.ReadAssembly(args[0], new ReaderParameters { ReadingMode = ReadingMode.Immediate }))
            {
                var module = asm.MainModule;
                asm.Name.Name = args[2];
                asm.Name.PublicKey = new byte[0];
                asm.Name.HasPublicKey = false;
                module.Name = args[2] + ".dll";
                module.Attributes &= ~ModuleAttributes.StrongNameSigned;
                foreach (var ca in asm.CustomAttributes.Where(a => a.AttributeType.Name == "InternalsVisibleToAttribute").ToList())
                    asm.CustomAttributes.Remove(ca);

                foreach (var type in module.GetTypes())
                {
                    if (!IsBc(type))
                        continue;
                    if (type.DeclaringType == null)
                        type.Namespace = Rename(type.Namespace);
                    Publish(type);
                }
                foreach (var res in module.Resources)
                    res.Name = Rename(res.Name);

                asm.Write(args[1]);
            }
            return 0;
        }

        private static bool IsBc(TypeDefinition type)
        {
            while (type.DeclaringType != null)
                type = type.DeclaringType;
            return type.Namespace == OldNs || type.Namespace.StartsWith(OldNs + ".", StringComparison.Ordinal);
        }

        private static string Rename(string name)
        {
            return name == OldNs || name.StartsWith(OldNs + ".", StringComparison.Ordinal) ? NewNs + name.Substring(OldNs.Length) : name;
        }

        private static void Publish(TypeDefinition type)
        {
            var vis = type.Attributes & TypeAttributes.VisibilityMask;
            if (vis == TypeAttributes.NotPublic)
                vis = TypeAttributes.Public;
            else if (vis == TypeAttributes.NestedAssembly || vis == TypeAttributes.NestedFamORAssem)
                vis = TypeAttributes.NestedPublic;
            else if (vis == TypeAttributes.NestedFamANDAssem)
                vis = TypeAttributes.NestedFamily;
            type.Attributes = (type.Attributes & ~TypeAttributes.VisibilityMask) | vis;

            foreach (var m in type.Methods)
            {
                var a = m.Attributes & MethodAttributes.MemberAccessMask;
                if (a == MethodAttributes.Assembly || a == MethodAttributes.FamORAssem)
                    m.Attributes = (m.Attributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.Public;
                else if (a == MethodAttributes.FamANDAssem)
                    m.Attributes = (m.Attributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.Family;
            }
            foreach (var f in type.Fields)
            {
                var a = f.Attributes & FieldAttributes.FieldAccessMask;
                if (a == FieldAttributes.Assembly || a == FieldAttributes.FamORAssem)
                    f.Attributes = (f.Attributes & ~FieldAttributes.FieldAccessMask) | FieldAttributes.Public;
                else if (a == FieldAttributes.FamANDAssem)
                    f.Attributes = (f.Attributes & ~FieldAttributes.FieldAccessMask) | FieldAttributes.Family;
            }
        }
    }
}
