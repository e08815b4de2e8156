using System;
using System.IO;
using Xunit;

// The scripts share static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Output
{
    // What the action writes to the console, where the stand-ins print calls into Java.
    public static string Of(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }
}
