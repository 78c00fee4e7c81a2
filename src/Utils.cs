/*
 * Draws a selection frame with corner handles and hit-tests points against it. The hit test
 * returns a code laid out like a 3x3 grid read row by row: 0, 2, 6 and 8 for the corners, 4 for
 * the interior, and -1 for a miss. GetCursors maps that code to a resize or move cursor, and
 * CheckPoint clamps a point into a bounding rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace alviDor
{
    class Utils
    {
        public static void DrawSelection(Graphics g, Rectangle rect, bool bHandle)
        {
            // Inflating the inset copy by 2 puts it one pixel outside rect, so gray, white and
            // gray outlines stack around the edge.
            Pen pn1 = new Pen(Color.Gray, 1);
            Rectangle rectTmp = rect;
            rectTmp.Inflate(-1, -1);
            g.DrawRectangle(pn1, rectTmp);
            rectTmp.Inflate(2, 2);
            g.DrawRectangle(pn1, rectTmp);
            Pen pn2 = new Pen(Color.White, 1);
            g.DrawRectangle(pn2, rect);
            if (bHandle)
            {
                // Each handle is a 6x6 white square centred on a corner, and rect2 is moved in
                // place through top-left, top-right, bottom-right and bottom-left.
                Rectangle rect2 = new Rectangle(rect.Left - 3, rect.Top - 3, 6, 6);
                g.FillRectangle(Brushes.White, rect2);
                g.DrawRectangle(pn1, rect2);
                rect2.X = rect.Right - 3;
                g.FillRectangle(Brushes.White, rect2);
                g.DrawRectangle(pn1, rect2);
                rect2.Y = rect.Bottom - 3;
                g.FillRectangle(Brushes.White, rect2);
                g.DrawRectangle(pn1, rect2);
                rect2.X = rect.Left - 3;
                g.FillRectangle(Brushes.White, rect2);
                g.DrawRectangle(pn1, rect2);            
            }
            pn1.Dispose();
            pn2.Dispose();
        }

        public static int CheckHandle(System.Drawing.Point pos, Rectangle MoveFrameRect)
        {
            int ret = -1;
            // The top band is tested first, so on a rect at most 6 pixels tall a point in both
            // bands counts as top.
            if (MoveFrameRect.Top - 3 <= pos.Y && pos.Y <= MoveFrameRect.Top + 3)      // 上
            {
                ret = 0;
            }
            else if (MoveFrameRect.Bottom - 3 <= pos.Y && pos.Y <= MoveFrameRect.Bottom + 3) // 下
            {
                ret = 6;
            }


            if (ret != -1)
            {
                if (MoveFrameRect.Left - 3 <= pos.X && pos.X <= MoveFrameRect.Left + 3)
                {
                    // A left corner keeps ret at 0 or 6.
                }
                else if (MoveFrameRect.Right - 3 <= pos.X && pos.X <= MoveFrameRect.Right + 3)
                {
                    // A right corner adds 2, giving 2 or 8. For example, rect (10,10,100,50) and
                    // point (108,58) hit the bottom band (57..63) and then the right band
                    // (107..113), so 6 becomes 8.
                    ret += 2;
                }
                else
                {
                    ret = -1;
                }
            }

            // A point near an edge but away from a corner falls through to here, so one just
            // inside the top edge midway returns 4 rather than -1.
            if (ret == -1)
            {
                if (MoveFrameRect.Left < pos.X && pos.X < MoveFrameRect.Right &&           //内
                       MoveFrameRect.Top < pos.Y && pos.Y < MoveFrameRect.Bottom)
                {
                    ret = 4;
                }
            }
            return ret;
        }

        public static int CheckMoveHandle(System.Drawing.Point pos, Rectangle MoveFrameRect)
        {
            int ret = -1;

            // Strict comparisons mean a point exactly on the border returns -1.
            if (MoveFrameRect.Left < pos.X && pos.X < MoveFrameRect.Right &&           //内
                   MoveFrameRect.Top < pos.Y && pos.Y < MoveFrameRect.Bottom)
            {
                ret = 4;
            }

            return ret;
        }

        public static Point CheckPoint(Point p, Rectangle BaseFrameRect)
        {
            // Right and Bottom act as inclusive limits here, so with (0,0,100,100) the point
            // (-5,200) becomes (0,100).
            if (p.X < BaseFrameRect.Left)
            {
                p.X = BaseFrameRect.Left;
            }
            if (p.X > BaseFrameRect.Right)
            {
                p.X = BaseFrameRect.Right;
            }
            if (p.Y < BaseFrameRect.Top)
            {
                p.Y = BaseFrameRect.Top;
            }
            if (p.Y > BaseFrameRect.Bottom)
            {
                p.Y = BaseFrameRect.Bottom;
            }
            return p;
        }

        public static Cursor GetCursors(int Handle)
        {
            Cursor ret = Cursors.Default;

            switch (Handle)
            {
                // Top-left and bottom-right share a diagonal, as do top-right and bottom-left; any
                // other code keeps the default cursor.
                case 0: ret = Cursors.SizeNWSE; break;
                case 2: ret = Cursors.SizeNESW; break;
                case 6: ret = Cursors.SizeNESW; break;
                case 8: ret = Cursors.SizeNWSE; break;
                case 4: ret = Cursors.SizeAll; break;
                default: break;
            }
            return ret;
        }

    }
}
