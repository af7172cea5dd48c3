/*
 * Owner-draws an organization tree of TreeNodeOrganic nodes. Nodes with nodeType 1 are 60-pixel
 * user rows with a circular photo, a status icon and a name. Other nodes are 30-pixel group rows
 * with an expander and text. OnResize sizes the full-width row rectangles that OnDrawNode fills
 * for selection, and fixed offset rectangles place each element relative to the node bounds;
 * DrawSearchMode shifts some of those offsets left. Dotted guide lines are drawn for each node
 * from its level, and a mouse press selects the node under the pointer before normal handling.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GALSATOR.ET;
using GALSATOR.ET.UM.UM001.Properties;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 조직도 트리뷰
    /// </summary>
    public class TreeViewOrganic : TreeView
    {
        /// <summary>
        /// Expander icons: imgMinus is drawn for expanded nodes and imgPlus for collapsed ones.
        /// </summary>
        private Image imgMinus = GALSATOR.ET.UM.UM001.Properties.Resources.ico_tree_close;
        private Image imgPlus = GALSATOR.ET.UM.UM001.Properties.Resources.ico_tree_open;
        /// <summary>
        /// Row background areas for user rows (60 high) and group rows (30 high), widened to the
        /// control width in OnResize.
        /// </summary>
        Rectangle fullRect, fullGroupRect;

        /// <summary>
        /// Offsets from the top-left of a node's bounds for the photo, status icon and name of user
        /// rows, and for the name of group rows.
        /// </summary>
        Rectangle PicRect = new Rectangle(6, 7, 32, 32);
        Rectangle StatusRect = new Rectangle(58, 24, 11, 11);
        Rectangle TextRect = new Rectangle(72, 17, 200, 26);
        Rectangle TextGroupRect = new Rectangle(1, 7, 200, 20);
        StringFormat stringFormat;

        public TreeViewOrganic()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();

            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            // The control paints every part of each node, so built-in lines are turned off and
            // guide lines are drawn in OnDrawNode.
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            ShowLines = false;
            FullRowSelect = true;
            // Names are left-aligned and vertically centered inside their text rectangles.
            stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;

            this.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Moves the photo, status and name of user rows 20 pixels left; for example, the photo
        /// moves from X+6 to X-14. Group text is not moved, and nothing in this class restores the
        /// original offsets.
        /// </summary>
        public void DrawSearchMode()
        {
            int margin = 20;

            PicRect = new Rectangle(6 - margin, 7, 32, 32);
            StatusRect = new Rectangle(58 - margin, 24, 11, 11);
            TextRect = new Rectangle(72 - margin, 17, 200, 26);

        }


        protected override void OnResize(EventArgs e)
        {
            //full rect..
            fullRect = new Rectangle(0, 0, Width, 60);
            fullGroupRect = new Rectangle(0, 0, Width, 30);
            base.OnResize(e);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Nodes whose bounds start at X 0 are not drawn at all.
            if(e.Node.Bounds.Location.X == 0)
                return;

            // Every node must be a TreeNodeOrganic, or this cast throws.
            TreeNodeOrganic node = (TreeNodeOrganic)e.Node;

            // Light gray pen for the guide lines, one pixel on and one pixel off.
            float[] dashValues = { 1, 1 };
            using Pen guidePen = new Pen(Color.FromArgb(200, 200, 200), 1);
            guidePen.DashPattern = dashValues;

            if (node.nodeType == 1)
            {
                TreeNodeStates state = e.State;
                Font nodeFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
                Color fore = e.Node.ForeColor;

                if (fore == Color.Empty) fore = e.Node.TreeView.ForeColor;

                //포커스
                Rectangle fRect = new Rectangle(e.Node.Bounds.Location + new Size(fullRect.Location), fullRect.Size);
                // X is reset to 0 so the background spans the whole row regardless of indentation.
                fRect.X = 0;

                if (e.Node == e.Node.TreeView.SelectedNode)
                { 
                    fore = SystemColors.HighlightText;
                    using SolidBrush selBrush = new SolidBrush(Color.FromArgb(188, 231, 230));
                    e.Graphics.FillRectangle(selBrush, fRect);
                }
                else
                { 
                    e.Graphics.FillRectangle(SystemBrushes.Window, fRect);
                }

                Rectangle noderect = e.Node.Bounds;
                Point expanderPoint = new Point(noderect.Location.X - 18, noderect.Location.Y + 22);
                Image img = null;

                if (e.Node.IsExpanded || e.Node.Nodes.Count < 1)
                    img = imgMinus;
                else
                    img = imgPlus;

                using Graphics graph = Graphics.FromImage(img);
                IntPtr bitMapDc = graph.GetHdc();


                graph.ReleaseHdc();

                // A leaf is given imgMinus above, but the image is drawn only when the node is
                // expanded or has children, so leaves show no expander.
                if (e.Node.IsExpanded || !(e.Node.Nodes.Count < 1))
                {
                    e.Graphics.DrawImage(img, expanderPoint);
                }

                if (node.imgPhoto == null)
                {
                    // A missing photo is replaced by the default picture on the node itself. It is
                    // drawn uncropped this time, and later paints take the other branch and crop
                    // it to a circle.
                    node.imgPhoto = GALSATOR.ET.UM.UM001.Properties.Resources.ico_sub_user_pic;
                    e.Graphics.DrawImage(node.imgPhoto, new Rectangle(e.Node.Bounds.Location + new Size(PicRect.Location), PicRect.Size));
                }
                else
                {
                    using Image photo = CropToCircle(node.imgPhoto);
                    // CropToCircle creates a new bitmap on every paint, and the using declaration
                    // disposes it after drawing.
                    e.Graphics.DrawImage(photo, new Rectangle(e.Node.Bounds.Location + new Size(PicRect.Location), PicRect.Size));
                }


                // node.status must be a valid index into UtilConst.StatusImage.
                Image statusImage =  UtilConst.StatusImage[node.status];
                e.Graphics.DrawImage(statusImage, new Rectangle(e.Node.Bounds.Location + new Size(StatusRect.Location), StatusRect.Size));

                Font font = this.Font;
                using SolidBrush textBrush = new SolidBrush(this.ForeColor);
                e.Graphics.DrawString(e.Node.Text, font, textBrush, new Rectangle(e.Node.Bounds.Location + new Size(TextRect.Location), TextRect.Size), stringFormat);




                // Guide lines sit at X + i*20 - margin. Level 1 nodes use margin 30 and end their
                // connector at X; deeper nodes use margin 50 and end it at X + (Level-1)*20 - 10.
                int margin = 50;
                int lastMargin = 10;
                if (e.Node.Level == 1)
                {
                    margin = 30;
                    lastMargin = 0; 
                }
                // For the last sibling below level 1, the line for its own level stops at mid-row.
                // Example, level 2: a full line at X-50, a half line at X-30 from the top to Y+30,
                // then the connector from X-30 to X+10.
                if (e.Node.NextNode == null && e.Node.Level > 1)
                {
                    for (int i = 0; i < e.Node.Level - 1; i++)
                    {
                        e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + i * 20 - margin, noderect.Location.Y), new Point(noderect.Location.X + i * 20 - margin, noderect.Location.Y + 60));
                    }

                    if (e.Node.Level > 1)
                    { 
                        e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + (e.Node.Level - 1) * 20 - margin, noderect.Location.Y), new Point(noderect.Location.X + (e.Node.Level - 1) * 20 - margin, noderect.Location.Y + 30));
                    }
                }
                else
                {
                    // Otherwise one full-height line is drawn for each level, i from 0 to Level-1;
                    // for level 1 that is the single line at X-30.
                    for (int i = 0; i < e.Node.Level; i++)
                    {
                        e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + i * 20 - margin, noderect.Location.Y), new Point(noderect.Location.X + i * 20 - margin, noderect.Location.Y + 60));
                    }
                }
                //선..
                e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + (e.Node.Level - 1) * 20 - margin, noderect.Location.Y + 30), new Point(noderect.Location.X + (e.Node.Level - 1) * 20  - lastMargin, noderect.Location.Y + 30));
            
            //여기까지 사용자
            }else
            { 
                TreeNodeStates state = e.State;
                Font nodeFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
                Color fore = e.Node.ForeColor;

                if (fore == Color.Empty) fore = e.Node.TreeView.ForeColor;
                Rectangle fRect = new Rectangle(e.Node.Bounds.Location + new Size(fullGroupRect.Location), fullGroupRect.Size);
                fRect.X = 0;

                if (e.Node == e.Node.TreeView.SelectedNode)
                { 
                    fore = SystemColors.HighlightText;
                    using SolidBrush selBrush = new SolidBrush(Color.FromArgb(188, 231, 230));
                    e.Graphics.FillRectangle(selBrush, fRect);
                }
                else
                { 
                    e.Graphics.FillRectangle(SystemBrushes.Window, fRect);
                }

                Rectangle noderect = e.Node.Bounds;
                // Group rows are 30 high, so the expander sits 6 pixels down instead of 22. Every
                // group node draws an expander, even one with no children.
                Point expanderPoint = new Point(noderect.Location.X - 18, noderect.Location.Y + 6);
                Image img = null;
                if (e.Node.IsExpanded) img = imgMinus;
                else img = imgPlus;

                using Graphics graph = Graphics.FromImage(img);
                IntPtr bitMapDc = graph.GetHdc();


                graph.ReleaseHdc();

                e.Graphics.DrawImage(img, expanderPoint);

                Font font = this.Font;
                using SolidBrush textBrush = new SolidBrush(this.ForeColor);
                e.Graphics.DrawString(e.Node.Text, font, textBrush, new Rectangle(e.Node.Bounds.Location + new Size(TextGroupRect.Location), TextGroupRect.Size), stringFormat);

                // One 30-pixel vertical line is drawn per level at X + i*20 - 31. The mid-row
                // connector at Y+15 runs from the innermost line to X-18, where the expander
                // starts. Example, level 1: a line at X-31 and a connector from X-31 to X-18.
                for (int i = 0; i < e.Node.Level; i++)
                    e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + i * 20 - 31, noderect.Location.Y), new Point(noderect.Location.X + i * 20 - 31, noderect.Location.Y + 30));


                if (e.Node.Level > 0)
                    e.Graphics.DrawLine(guidePen, new Point(noderect.Location.X + (e.Node.Level - 1) * 20 - 31, noderect.Location.Y + 15), new Point(noderect.Location.X + (e.Node.Level - 1) * 20 - 18, noderect.Location.Y + 15));

            }//group node..
        }

        protected override void OnPaint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Returns a new bitmap with the size and pixel format of srcImage, holding only the part
        /// of srcImage inside the ellipse that fills the bitmap. Outside the ellipse the new bitmap
        /// keeps its initial pixels. The caller owns the result and must dispose it.
        /// </summary>
        public Image CropToCircle(Image srcImage)
        {
            Image dstImage = new Bitmap(srcImage.Width, srcImage.Height, srcImage.PixelFormat);
            using (Graphics g = Graphics.FromImage(dstImage))
            using (Brush br = new SolidBrush(Color.Transparent))
            {
                g.FillRectangle(br, 0, 0, dstImage.Width, dstImage.Height);
            }

            System.Drawing.Drawing2D.GraphicsPath ellipsePath = new System.Drawing.Drawing2D.GraphicsPath();
            ellipsePath.AddEllipse(0, 0, dstImage.Width, dstImage.Height);
            using (Graphics g = Graphics.FromImage(dstImage))
            {
                // Clipping to the ellipse limits the copy to the circle inscribed in the image
                // bounds.
                g.SetClip(ellipsePath);
                g.DrawImage(srcImage, 0, 0);
            }
            return dstImage;
        }


        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Makes the pressed row the SelectedNode that OnDrawNode highlights. Presses on empty
            // space return before the base call, so no MouseDown event is raised for them.
            TreeNode clickedNode = this.GetNodeAt(e.Location);
            if (clickedNode == null)
                return;

            this.SelectedNode = clickedNode;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Disposes the components container only when it has been created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
