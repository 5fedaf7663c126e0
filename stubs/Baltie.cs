// Plain stand-in for the outside library's SGP.Baltie.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SGP.XSpace;
using SGP.XUtility;

namespace SGP.Baltie
{
    public class Baltie
    {
        public readonly Color Color;
        internal BaltieSpace Space;
        internal bool Shown;
        public int X, Y, Z;
        public float Direction;

        public Baltie(Color color)
        {
            Color = color;
        }

        public void SetPosition(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Show()
        {
            Act(delegate { Shown = true; });
        }

        public void Go()
        {
            Act(delegate
            {
                Tuple<int, int, int> ahead = Ahead();
                X = ahead.Item1;
                Y = ahead.Item2;
            });
        }

        public void Conjure(string item)
        {
            Image image = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, item));
            Act(delegate { Space.Items[Ahead()] = image; });
        }

        public void Unconjure()
        {
            Act(delegate { Space.Items.Remove(Ahead()); });
        }

        public void SendText(Baltie to, string text)
        {
            lock (Space)
                Space.Texts.Add(Tuple.Create(this, to, text));
        }

        public void WaitForText(Baltie from, string text)
        {
            lock (Space)
                while (!Space.Texts.Remove(Tuple.Create(from, this, text)))
                {
                    if (Space.Closed)
                        throw new XThreadAbortException();
                    Monitor.Wait(Space, 50);
                }
        }

        Tuple<int, int, int> Ahead()
        {
            double angle = Direction * Math.PI / 180;
            return Tuple.Create(X + (int)Math.Round(Math.Cos(angle)), Y + (int)Math.Round(Math.Sin(angle)), Z);
        }

        // Each shown action takes a fixed time so that the window shows it.
        void Act(Action action)
        {
            Thread.Sleep(150);
            lock (Space)
            {
                if (Space.Closed)
                    throw new XThreadAbortException();
                action();
            }
        }
    }

    public class BaltieSpace
    {
        public readonly List<Baltie> Balties = new List<Baltie>();
        public readonly Dictionary<Tuple<int, int, int>, Image> Items = new Dictionary<Tuple<int, int, int>, Image>();
        internal readonly List<object> Texts = new List<object>();
        internal volatile bool Closed;

        public void Add(Baltie baltie)
        {
            lock (this)
            {
                baltie.Space = this;
                Balties.Add(baltie);
            }
        }
    }

    public class BaltieForm : Form
    {
        const int Cell = 32;

        public Baltie Baltie;
        public readonly BaltieSpace BaltieSpace = new BaltieSpace();

        public BaltieForm()
        {
            ClientSize = new Size(19 * Cell, 3 * Cell);
            DoubleBuffered = true;
            new System.Windows.Forms.Timer { Interval = 50, Enabled = true }.Tick += delegate { Invalidate(); };
        }

        public void PrepareBaltieSprite()
        {
            Baltie = new Baltie(Color.Red);
            BaltieSpace.Add(Baltie);
        }

        protected virtual void Animation(IXThread thisThread)
        {
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            XAnimationThread thread = null;
            thread = new XAnimationThread(delegate { Animation(thread); });
            thread.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            BaltieSpace.Closed = true;
            base.OnFormClosed(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (BaltieSpace)
            {
                foreach (KeyValuePair<Tuple<int, int, int>, Image> item in BaltieSpace.Items)
                    e.Graphics.DrawImage(item.Value, item.Key.Item1 * Cell, (item.Key.Item2 + 1) * Cell, Cell, Cell);
                foreach (Baltie baltie in BaltieSpace.Balties)
                    if (baltie.Shown)
                        using (Brush brush = new SolidBrush(baltie.Color))
                            e.Graphics.FillEllipse(brush, baltie.X * Cell + 4, (baltie.Y + 1) * Cell + 4, Cell - 8, Cell - 8);
            }
        }
    }
}
