/*
 * Tests of drawing, window-state and threading helpers. They check the outline built by
 * RoundedRect and whether a form's bounds survive a save and a reload under one name. They also
 * check that SerializableDictionary round-trips through XmlSerializer. Finally, they check that
 * InvokeSafe called from a worker thread runs its delegate on the thread that owns the window. The
 * threading tests create a window handle first, and then pump messages with Application.DoEvents
 * until the worker ends.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Native
{
    public class NativeHelperTests
    {
        [Fact]
        public void RoundedRect_RoundsOnlyTheChosenCorners()
        {
            // The asserted bounds show that the 2 insets every side. Tracing it: x = 0 + 2 = 2,
            // width = 100 − 2·2 = 96, and height = 50 − 2·2 = 46. Only the TopLeft corner is
            // passed, so that is the only corner rounded.
            using (var path = GraphicsUtility.RoundedRect(new RectangleF(0, 0, 100, 50), 10, 2, Corner.TopLeft))
            {
                var bounds = path.GetBounds();
                Assert.Equal(new RectangleF(2, 2, 96, 46), bounds);
                // The square top-right corner is on the outline, the rounded top-left one is cut off.
                Assert.True(path.IsVisible(97f, 3f));
                Assert.False(path.IsVisible(3f, 3f));
            }
        }

        [Fact]
        public void FormMemorySettings_KeepAFormsBoundsAcrossLoads()
        {
            // A fresh GUID in the name keeps these saved settings apart from any saved by other
            // runs or other forms.
            var name = "NativeHelperTests" + Guid.NewGuid().ToString("N");
            // The form is never shown. Its bounds are set directly and saved while it is still
            // hidden.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(40, 30), Size = new Size(320, 240) })
            {
                FormMemorySettingsHelper.SaveFormSettings(form, name);
            }

            using (var form = new Form())
            {
                // The settings load into a brand-new Form. Location and Size can only come from
                // what was saved, and StartPosition must come back as Manual so that the location
                // is kept.
                FormMemorySettingsHelper.RetrieveFormSettings(form, true, name);
                Assert.Equal(FormStartPosition.Manual, form.StartPosition);
                Assert.Equal(new Point(40, 30), form.Location);
                Assert.Equal(new Size(320, 240), form.Size);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
        }

        [Fact]
        public void SerializableDictionary_RoundTripsThroughXml()
        {
            var dictionary = new SerializableDictionary<string, Point> { { "a", new Point(1, 2) }, { "b", new Point(3, 4) } };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, Point>));
            var writer = new StringWriter();
            serializer.Serialize(writer, dictionary);

            var read = (SerializableDictionary<string, Point>)serializer.Deserialize(new StringReader(writer.ToString()));

            // Both sides are sorted by key, so the comparison ignores enumeration order.
            // KeyValuePair equality then checks each key together with its Point.
            Assert.Equal(dictionary.OrderBy(x => x.Key), read.OrderBy(x => x.Key));
        }

        [Fact]
        public void InvokeSafe_RunsOnTheControlsThread()
        {
            using (var form = new Form())
            {
                // Reading Handle creates the window, so the form has an owning thread that the
                // worker's call can be marshalled to.
                var handle = form.Handle;
                int uiThread = Thread.CurrentThread.ManagedThreadId, ranOn = 0;
                var worker = new Thread(() => ranOn = form.InvokeSafe(f => Thread.CurrentThread.ManagedThreadId));
                worker.Start();
                // A Join here would block the very thread the call must run on. DoEvents keeps
                // that thread handling messages until the worker has finished.
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                }

                Assert.Equal(uiThread, ranOn);
            }
        }

        [Fact]
        public void InvokeSafe_BeforeItsHandleAControlOnAnMdiChildRunsOnTheMdiParentsThread()
        {
            using (var parent = new Form { IsMdiContainer = true })
            {
                // Only the MDI parent gets a handle. The child form and the button inside it are
                // left without one.
                var handle = parent.Handle;
                var button = new Button();
                new Form { MdiParent = parent }.Controls.Add(button);
                int uiThread = Thread.CurrentThread.ManagedThreadId, ranOn = 0;
                var worker = new Thread(() => button.InvokeSafe(() => ranOn = Thread.CurrentThread.ManagedThreadId));
                worker.Start();
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                }

                // The button still has no handle after the call. So the delegate reached the UI
                // thread through the MDI parent's handle, not by creating a handle for the button.
                Assert.False(button.IsHandleCreated);
                Assert.Equal(uiThread, ranOn);
            }
        }
    }
}
