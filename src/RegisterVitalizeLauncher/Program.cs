/*
 * Writes shell registry entries chosen by the first argument: -p with one path makes the vitalize
 * key a URL protocol, and -f with a path and an icon maps the .ccn extension to a file class. Both
 * end in SetOpenCommand, and any other argument list prints the usage and returns 1.
 */
using System;
using Microsoft.Win32;

namespace RegisterVitalizeLauncher
{
    /// <summary>
    /// Registers the launcher for vitalize: links (-p exe) or for .ccn files (-f exe icon). The
    /// launcher starts it elevated, since both write under HKEY_CLASSES_ROOT.
    /// </summary>
    static class Program
    {
        private const string FileClass = "VitalizeLauncher.ccn";

        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "-p")
            {
                using (RegistryKey protocol = Registry.ClassesRoot.CreateSubKey("vitalize"))
                {
                    protocol.SetValue("", "URL:Vitalize! Protocol");
                    // An empty "URL Protocol" value is what marks the key as a URL protocol
                    // handler to the shell.
                    protocol.SetValue("URL Protocol", "");
                    SetOpenCommand(protocol, args[1]);
                }
                return 0;
            }

            if (args.Length == 3 && args[0] == "-f")
            {
                using (RegistryKey extension = Registry.ClassesRoot.CreateSubKey(".ccn"))
                {
                    // The extension's default value names the class key written next, so both must
                    // use FileClass.
                    extension.SetValue("", FileClass);
                }
                using (RegistryKey fileClass = Registry.ClassesRoot.CreateSubKey(FileClass))
                using (RegistryKey icon = fileClass.CreateSubKey("DefaultIcon"))
                {
                    fileClass.SetValue("", "Vitalize! Application");
                    icon.SetValue("", args[2]);
                    SetOpenCommand(fileClass, args[1]);
                }
                return 0;
            }

            Console.Error.WriteLine("Usage: RegisterVitalizeLauncher -p \"<launcher exe>\" | -f \"<launcher exe>\" \"<icon>\"");
            return 1;
        }

        private static void SetOpenCommand(RegistryKey key, string executable)
        {
            using (RegistryKey command = key.CreateSubKey(@"shell\open\command"))
            {
                // The shell puts the link or file in place of %1. For example, C:\Apps\VL.exe
                // gives "C:\Apps\VL.exe" "%1", and the quotes keep paths with spaces as one
                // argument.
                command.SetValue("", $"\"{executable}\" \"%1\"");
            }
        }
    }
}
