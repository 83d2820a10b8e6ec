/*
 * Checks the transfer-function editor and the native point functions on an unmanaged
 * TransferFunction. Each test allocates a TransferFunction that has points at 0, 50 and 100, in
 * blue, yellow and red. It then either drives the editor's protected mouse handlers through a
 * small subclass or calls the Native functions directly. Finally it reads the m_Used flags and the
 * m_Color values by position. The assembly attribute runs the tests one after another.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FlowVis;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace D3D10.Tests
{
    public unsafe class TFEditorTests
    {
        /// <summary>
        /// Exposes the protected mouse handlers. The pointer always sits at y = 40 with one click
        /// and no wheel delta, and a "what" that matches none of the four names does nothing.
        /// </summary>
        class Editor : TFEditor
        {
            public void Mouse(string what, MouseButtons b, int x)
            {
                MouseEventArgs e = new MouseEventArgs(b, 1, x, 40, 0);
                if (what == "down") OnMouseDown(e);
                if (what == "move") OnMouseMove(e);
                if (what == "up") OnMouseUp(e);
                if (what == "click") OnMouseClick(e);
            }
        }

        /// <summary>
        /// Memory from AllocHGlobal starts with unknown contents, so the struct is assigned its
        /// default value before the three points are set.
        /// </summary>
        static TransferFunction* NewTF()
        {
            TransferFunction* tf = (TransferFunction*)Marshal.AllocHGlobal(sizeof(TransferFunction));
            *tf = new TransferFunction();
            Native.SetTFPoint(tf, 0, Color.Blue);
            Native.SetTFPoint(tf, 50, Color.Yellow);
            Native.SetTFPoint(tf, 100, Color.Red);
            return tf;
        }

        static Editor NewEditor(TransferFunction* tf)
        {
            // 400 pixels wide: x = 4 * position, hit range 1.
            Editor ed = new Editor { Size = new Size(400, 90) };
            // The editor works on the unmanaged TransferFunction that tf points to, so the tests
            // read their results back through tf after the editor is disposed.
            ed.SetTransferFunction(tf);
            return ed;
        }

        [Fact]
        public void DragMovesThePointWithItsColour()
        {
            TransferFunction* tf = NewTF();
            using (Editor ed = NewEditor(tf)) {
                // Pixel 201 is position 50 (201 / 4, rounded down), which grabs the yellow point;
                // pixel 280 moves it to position 70.
                ed.Mouse("down", MouseButtons.Left, 201);
                ed.Mouse("move", MouseButtons.Left, 280);
                ed.Mouse("up", MouseButtons.Left, 280);
                // A move with no button held after the release must leave the point at 70 and not
                // carry it on to 80.
                ed.Mouse("move", MouseButtons.None, 320);
            }
            Assert.Equal(0, tf->m_Used[50]);
            Assert.Equal(1, tf->m_Used[70]);
            Assert.Equal(Color.Yellow.ToArgb(), tf->m_Color[70]);
            Assert.Equal(0, tf->m_Used[80]);
        }

        [Fact]
        public void RightClickRemovesAPointButNeverTheEndPoints()
        {
            TransferFunction* tf = NewTF();
            using (Editor ed = NewEditor(tf)) {
                // Pixels 0 and 399 hit the end points at 0 and 100, the latter within hit range 1.
                // Pixel 196 is position 49, within range 1 of the middle point, which is removed.
                ed.Mouse("click", MouseButtons.Right, 0);
                ed.Mouse("click", MouseButtons.Right, 399);
                ed.Mouse("click", MouseButtons.Right, 196);
            }
            Assert.Equal(0, tf->m_Used[50]);
            Assert.Equal(1, tf->m_Used[0]);
            Assert.Equal(1, tf->m_Used[100]);
            Native.RemoveTFPoint(tf, 0);
            Native.RemoveTFPoint(tf, 100);
            Assert.Equal(1, tf->m_Used[0]);
            Assert.Equal(1, tf->m_Used[100]);
        }

        [Fact]
        public void GetTFPointIndexFindsAPointWithinTheRangeOnly()
        {
            TransferFunction* tf = NewTF();
            // The arguments are a position and a range: 52 and 48 lie 2 from 50, 53 lies 3 away,
            // and range 0 needs an exact match. Position 99 with range 1 finds the end point at
            // 100.
            Assert.Equal(50, Native.GetTFPointIndex(tf, 52, 2));
            Assert.Equal(50, Native.GetTFPointIndex(tf, 48, 2));
            Assert.Equal(-1, Native.GetTFPointIndex(tf, 53, 2));
            Assert.Equal(50, Native.GetTFPointIndex(tf, 50, 0));
            Assert.Equal(-1, Native.GetTFPointIndex(tf, 51, 0));
            Assert.Equal(100, Native.GetTFPointIndex(tf, 99, 1));
        }

        [Fact]
        public void MoveNeverTakesAnEndPointOrAnOccupiedSpot()
        {
            TransferFunction* tf = NewTF();
            // Moving the end point at 0 is refused, and so is moving the point at 50 onto the
            // occupied end at 100, which keeps its red.
            Native.MoveTFPoint(tf, 0, 10);
            Native.MoveTFPoint(tf, 50, 100);
            Assert.Equal(1, tf->m_Used[0]);
            Assert.Equal(0, tf->m_Used[10]);
            Assert.Equal(1, tf->m_Used[50]);
            Assert.Equal(Color.Red.ToArgb(), tf->m_Color[100]);
        }
    }
}
