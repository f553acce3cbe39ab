// Stand-in for the USB key reader tool (a device program) that UsbKeyAuth.UsbKey.HelloWorld starts with
// "pid pin" from the assembly's folder. There is no key here: it answers from its arguments, and refuses
// on standard error when the pin is missing.
using System;

class UsbKeyTool
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("no pin");
            return 1;
        }
        Console.WriteLine("pid=" + args[0] + " pin=" + args[1]);
        return 0;
    }
}
