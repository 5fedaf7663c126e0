/*
 * Runs a scripted animation of two Baltie figures in a Windows Forms window. Main starts the form,
 * and the constructor sets the sprite and window title. Animation builds the figures, resets each
 * one in BaltieSpace to the origin, runs the script, joins the animation threads, then exits the
 * application. In the script, red moves twice and sends "go" to green, which waits for it; then
 * two threads run fifteen rounds each in parallel.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SGP;
using SGP.Baltie;
using SGP.XSpace;
using SGP.XUtility;

namespace BaltieProject
{
    public class BaltieProjectForm : BaltieForm
    {
        public BaltieProjectForm() : base()
        {
            // Only the sprite and title are set here; both Baltie fields stay null until Animation
            // calls InitializeBalties.
            InitializeInstance();
        }

        [DebuggerHidden]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
            Application.Run(new BaltieProjectForm());
        }

        [DebuggerHidden]
        protected override void Animation(IXThread thisThread)
        {
            // method can throw XThreadAbortException

            InitializeBalties();

            // This runs after InitializeBalties, so the green Baltie just added to BaltieSpace is
            // reset too: each starts at (0, 0, 0) with direction 0.
            foreach (Baltie baltie in BaltieSpace.Balties)
            {
                baltie.SetPosition(0, 0, 0);
                baltie.Direction = 0.0f;
            }

            // With a debugger attached, exceptions are left uncaught so they break in it;
            // otherwise aborts are ignored and any other exception is shown in a dialog.
            if (Debugger.IsAttached)
                MainAnimationThread();
            else
            {
                try
                {
                    MainAnimationThread();
                }
                catch (ThreadAbortException)
                {
                }
                catch (SGP.XUtility.XThreadAbortException)
                {
                }
                catch (Exception exception)
                {
                    (new XRtlExceptionDialog()).ShowDialog(exception);
                }
            }

            // The two started threads may still be running when MainAnimationThread returns, so
            // they are joined before Application.Exit.
            XSpace.JoinAnimationThreads();

            Application.Exit();
        }

        // -----------------------------------------------------------------------------
        // This method contains SGP.Baltie.CBF 10.2 Beta automatically generated code and
        // any modifications to it may cause unpredictable behaviour
        // -----------------------------------------------------------------------------
        [DebuggerHidden]
        private void InitializeInstance()
        {
            PrepareBaltieSprite();
            Text = "Dekonstrukce - SGP Baltie 4 C#";
        }

        // -----------------------------------------------------------------------------
        // This method contains SGP.Baltie.CBF 10.2 Beta automatically generated code and
        // any modifications to it may cause unpredictable behaviour
        // -----------------------------------------------------------------------------
        [DebuggerHidden]
        private void InitializeBalties()
        {
            // Red reuses the form's existing Baltie; only green is created, and it must be added
            // to BaltieSpace for the reset loop to include it.
            BALTIE_red = Baltie;
            BALTIE_green = new Baltie(System.Drawing.Color.FromArgb(0x24, 0xFF, 0x00));
            BaltieSpace.Add(BALTIE_green);
        }

        // -----------------------------------------------------------------------------
        // This method contains SGP.Baltie.CBF 10.2 Beta automatically generated code and
        // any modifications to it may cause unpredictable behaviour
        // -----------------------------------------------------------------------------
        private void MainAnimationThread()
        {
            BALTIE_red.Show();
            BALTIE_green.Show();

            BALTIE_red.Go();
            BALTIE_red.Go();
            // The text and sender must match green's WaitForText call below, here "go" from red.
            BALTIE_red.SendText(BALTIE_green, "go");
            BALTIE_green.WaitForText(BALTIE_red, "go");

            (new XAnimationThread(
                    delegate
                    {
                        // Each thread runs 15 rounds concurrently with the other, red stepping and
                        // conjuring while green steps and unconjures, so their interleaving is not
                        // fixed.
                        for (int step = 0, steps = 15; step < steps; step++)
                        {
                            BALTIE_red.Go();
                            BALTIE_red.Conjure(@"SGP.32.sgpm");
                        }
                    })).Start();

            (new XAnimationThread(
                    delegate
                    {
                        for (int step = 0, steps = 15; step < steps; step++)
                        {
                            BALTIE_green.Go();
                            BALTIE_green.Unconjure();
                        }
                    })).Start();
        }

        /// <summary>
        /// Assigned in InitializeBalties; null until Animation runs.
        /// </summary>
        Baltie BALTIE_red;
        Baltie BALTIE_green;
    }
}
