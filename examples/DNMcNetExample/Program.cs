// Does what a host of DNMcNetCom (003) does: registers the native helper under the key DNMcNet reads,
// connects, posts each message given and prints the reply it gets back.
// usage: DNMcNetExample.exe <native helper program> <message>...
using System;
using System.IO;
using System.Threading;
using Lorbenia.Communication.DNMcNet;
using Microsoft.Win32;

static class Program
{
    static int Main(string[] args)
    {
        const string key = @"Software\Lorbenia\DLauncher2\DNMcIE\dnmc.example";
        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
            k.SetValue("", Path.GetFullPath(args[0]));
        var com = new DNMcNetCom();
        com.ConnectNative("dnmc.example");
        int code = com.GetErrorCode();
        Console.WriteLine("connect: code " + code + ", connected " + com.IsConnected());
        for (int i = 1; i < args.Length && com.IsConnected(); i++)
        {
            com.PostMessage(args[i]);
            string reply = "";
            for (int wait = 0; reply == "" && wait < 200; wait++, Thread.Sleep(50))
                reply = com.GetMessage();
            Console.WriteLine("posted " + args[i] + " -> got " + reply);
        }
        com.Disconnect();
        Registry.CurrentUser.DeleteSubKeyTree(key, false);
        Console.WriteLine("disconnected: connected " + com.IsConnected());
        return code == 0 ? 0 : 1;
    }
}
