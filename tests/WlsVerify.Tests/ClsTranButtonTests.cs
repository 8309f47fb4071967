using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ButtonDemo;
using Xunit;

namespace WlsVerify.Tests
{
    public class ClsTranButtonTests
    {
        /// <summary>
        /// Twenty pixels square, the same size as the button, so each picture covers it exactly.
        /// </summary>
        static Bitmap Plain(Color c)
        {
            var b = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(b))
                g.Clear(c);
            return b;
        }

        /// <summary>
        /// Reads what is actually on screen at a control-relative point, so it sees the form behind
        /// the button wherever the button lets it through. The form must be shown and not covered.
        /// </summary>
        static Color Screen(Control c, int x, int y)
        {
            using (var b = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.CopyFromScreen(c.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return b.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ShownAfterLoadItDrawsThePictureOfItsState()
        {
            Bitmap unfocus = Plain(Color.Blue);
            // The expected colours put the form's yellow at (15,15), so the button lets the form
            // through at this white pixel.
            unfocus.SetPixel(15, 15, Color.White);
            var seen = new List<Color>();
            var thread = new Thread(() =>
            {
                var form = new Form { BackColor = Color.Yellow, ClientSize = new Size(60, 60) };
                var button = new clsTranButton { Location = new Point(10, 10), Size = new Size(20, 20), BackColor = Color.Transparent, UnfocusImage = unfocus, FocusImage = Plain(Color.Lime), DisableImage = Plain(Color.Gray) };
                form.Controls.Add(button);
                // Hidden during Load so the first step shows the button only after the form has
                // loaded.
                form.Load += delegate { button.Visible = false; };
                // One step per 300 ms tick, and each step reads what the step before it left
                // painted. Mouse enter while disabled must leave the gray picture.
                var steps = new Queue<Action>(new Action[] {
                    () => button.Visible = true,
                    () => { seen.Add(Screen(button, 15, 15)); seen.Add(Screen(button, 5, 5)); Harness.Raise(button, "OnMouseEnter"); },
                    () => { seen.Add(Screen(button, 5, 5)); Harness.Raise(button, "OnMouseLeave"); },
                    () => { seen.Add(Screen(button, 15, 15)); button.Enabled = false; },
                    () => { seen.Add(Screen(button, 5, 5)); Harness.Raise(button, "OnMouseEnter"); },
                    () => { seen.Add(Screen(button, 5, 5)); button.Enabled = true; },
                    () => { seen.Add(Screen(button, 5, 5)); seen.Add(Screen(button, 15, 15)); form.Close(); } });
                // A WinForms timer ticks on this thread, so the steps use the controls on their
                // own thread.
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += delegate { steps.Dequeue()(); };
                timer.Start();
                Application.Run(form);
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(30000));
            // Compared as ARGB because a Color from GetPixel carries no name and would not equal
            // the named Color.Yellow.
            Assert.Equal(new[] { Color.Yellow, Color.Blue, Color.Lime, Color.Yellow, Color.Gray, Color.Gray, Color.Blue, Color.Yellow }.Select(c => c.ToArgb()), seen.Select(c => c.ToArgb()));
        }
    }
}
