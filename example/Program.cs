using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using SyriLix;

namespace Example
{
    /// <summary>
    /// The short example program: it plays the parking system that calls SyriLixMethods. The first argument
    /// names the method, the rest are its arguments; what the method gives back is printed.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            MethodInfo method = args.Length > 0 ? typeof(SyriLixMethods).GetMethod(args[0]) : null;
            if (method == null || method.GetParameters().Length != args.Length - 1)
            {
                Console.Error.WriteLine("usage: Example <SyriLixMethods method> [argument ...]");
                return 1;
            }
            // Street names and log lines are printed as UTF-8, whatever locales the machine has installed.
            Console.OutputEncoding = new UTF8Encoding(false);
            // A *Thread method runs its work on a BackgroundWorker, which reports its start and end to this
            // context: the program does not exit before that work has ended.
            WorkerContext context = new WorkerContext();
            SynchronizationContext.SetSynchronizationContext(context);

            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Convert.ChangeType(args[i + 1], parameters[i].ParameterType);
            }
            object result = method.Invoke(new SyriLixMethods(), values);

            if (result is IEnumerable<string> list)
            {
                foreach (string s in list)
                {
                    Console.WriteLine(s);
                }
            }
            else if (result != null)
            {
                Console.WriteLine(result);
            }
            context.WaitForWorkers();
            return 0;
        }
    }

    /// <summary>
    /// Counts the asynchronous operations started under it and not yet completed. A worker's completion
    /// is run on the worker's own thread, before the worker reports its end.
    /// </summary>
    public class WorkerContext : SynchronizationContext
    {
        private int _running;

        public override void Post(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _running);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _running);
        }

        public void WaitForWorkers()
        {
            while (Volatile.Read(ref _running) > 0)
            {
                Thread.Sleep(50);
            }
        }
    }
}
