/*
 * Runs an external program found next to the executing assembly, passing a pid and pin as
 * arguments, and returns what it printed followed by the program path. StartProcess does the
 * launching and turns a failure to start into the exception message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Reflection;
using System.Threading.Tasks;

namespace UsbKeyAuth
{
    public class UsbKey
    {
        public UsbKey()
        {
        }
 




        public string HelloWorld()
        {
            return HelloWorld(StringHelper.DecodeBase64("RgBGAEYARgBGAEYARgBGAA=="), "");
        }

        public string HelloWorld(string pid, string pin)
        {
            // CodeBase is a file URI, so this path still carries its scheme prefix, which the next
            // line cuts off.
            string s = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase) + StringHelper.DecodeBase64("XAB0AGUAcwB0ADIALgBlAHgAZQA=");

            s = s.Substring(Path.DirectorySeparatorChar == '/' ? 5 : 6); // "file:\" on Windows, "file:" before an absolute path under Mono
            string s2 = StartProcess(s, "", pid + StringHelper.DecodeBase64("IAA=") + pin);
            // Appending the path shows the caller which executable ran, even when the output is
            // empty.
            s2 = s2 + s;

            return s2;
        }


        public string StartProcess(string file, string workdirectory, string args)
        {
            string str7 = "";
            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(file, args);
                    startInfo.WorkingDirectory = workdirectory;
                    process.StartInfo = startInfo;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();
                    StreamReader standardOutput = process.StandardOutput;
                    StreamReader standardError = process.StandardError;
                    Task<string> error = standardError.ReadToEndAsync(); // both streams are read at once, so that neither pipe fills and stalls the tool
                    string str5 = standardOutput.ReadToEnd();
                    // Only the first line of standard error is kept. An empty error stream gives
                    // null, which adds nothing when concatenated.
                    string str6 = new StringReader(error.Result).ReadLine();
                    process.WaitForExit();

                    return str5 + str6;
                }
            }
            catch (Exception exception)
            {
                // A failure to start returns only the exception message, so callers cannot tell it
                // apart from tool output by its type.
                str7 = str7 + exception.Message;
              
            }
         
            return str7;
        }
    }
}
