/*
 * Runs BaltieProjectForm on one shared STA thread fed from a job queue, then checks what its
 * animation left behind and that closing the window lets the animation threads end. Run queues a
 * job that builds the form, runs its message loop and sets an event once the loop returns. The
 * test thread waits on that event before reading the form field, which the UI thread assigns.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BaltieProject;
using SGP.XSpace;
using Xunit;

public class BaltieProjectFormTests
{
    // Under Mono, Application.Exit from another thread quits only the first UI thread: all forms use it.
    static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();
    BaltieProjectForm form;

    static BaltieProjectFormTests()
    {
        // Jobs run one at a time in queue order, so each test's form gets its own message loop on
        // this same thread.
        Thread ui = new Thread(delegate ()
        {
            foreach (Action work in UiWork.GetConsumingEnumerable())
                work();
        });
        ui.SetApartmentState(ApartmentState.STA);
        // A background thread does not keep the test process alive after the tests finish.
        ui.IsBackground = true;
        ui.Start();
    }

    /// <summary>
    /// Returns at once; the event is set only after Application.Run returns, which happens once the
    /// form has closed.
    /// </summary>
    ManualResetEvent Run()
    {
        ManualResetEvent closed = new ManualResetEvent(false);
        UiWork.Add(delegate
        {
            // Drops a quit left by an earlier form's Application.Exit.
            Application.DoEvents();
            form = new BaltieProjectForm();
            Application.Run(form);
            closed.Set();
        });
        return closed;
    }

    [Fact]
    public void RedLaysARowThatGreenTakesDownThenTheWindowCloses()
    {
        // The form must close by itself within 30 seconds, or the test fails instead of hanging.
        Assert.True(Run().WaitOne(30000));
        Assert.Equal(new[] { Tuple.Create(17, 0, 0), Tuple.Create(15, 0, 0) }, form.BaltieSpace.Balties.Select(baltie => Tuple.Create(baltie.X, baltie.Y, baltie.Z)));
        // The keys are ordered by x because dictionary order is not fixed.
        Assert.Equal(new[] { Tuple.Create(17, 0, 0), Tuple.Create(18, 0, 0) }, form.BaltieSpace.Items.Keys.OrderBy(cell => cell.Item1));
        Assert.Equal(255, form.BaltieSpace.Balties[1].Color.G);
    }

    [Fact]
    public void ClosingTheWindowStopsTheFigures()
    {
        ManualResetEvent closed = Run();
        // Gives the form time to show, which starts its animation thread, before it is closed.
        Thread.Sleep(1500);
        // Close has to run on the form's own UI thread, so it is queued there.
        form.BeginInvoke(new Action(form.Close));
        // Joining on a separate thread lets a join that never ends be cut off by the two-second
        // limit below.
        Thread animations = new Thread(XSpace.JoinAnimationThreads);
        animations.Start();
        Assert.True(closed.WaitOne(2000) && animations.Join(2000));
    }
}
