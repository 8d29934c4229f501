using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Framework.Win.Tests;

/// <summary>
/// Runs the tests' screens on one thread of their own that pumps the window messages, as the program's UI thread does (the
/// synchronization context of the screens' awaits stays bound to the thread that first made it).
/// </summary>
public static class Ui
{
    static readonly System.Collections.Concurrent.BlockingCollection<Action> Queue = [];

    static Ui()
    {
        var thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            foreach (var action in Queue.GetConsumingEnumerable()) action();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    public static void Run(Action body)
    {
        Exception error = null;
        using var done = new ManualResetEventSlim();
        Queue.Add(() =>
        {
            try { body(); } catch (Exception e) { error = e; }
            done.Set();
        });
        done.Wait();
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Pumps the messages until the condition holds (or the time is up) and says whether it holds.</summary>
    public static bool Until(Func<bool> condition, int milliseconds = 20000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.UtcNow < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);

    public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
