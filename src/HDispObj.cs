/*
 * Defines what a display-list entry can draw. The abstract HDispObj has DispObj(window) and an
 * optional Dispose, and it has three kinds: an iconic object, a text at a position and a cross.
 * HObjectEntry pairs one of these drawables with a settings Hashtable of the kind
 * GraphicsContext.copyContextList returns, a caller tag and a visibility flag that starts true.
 */
using System.Collections;

using HalconDotNet;

namespace HalROIs
{
    //==========================================================
    // What a display-list entry shows
    //==========================================================
    public abstract class HDispObj
    {
        public abstract void DispObj(HWindow window);
        /// <summary>
        /// The base Dispose does nothing; of the three kinds, only HDispObjObj releases anything.
        /// </summary>
        public virtual void Dispose() { }
    }

    //-An iconic object (image, region, contours)-
    public class HDispObjObj : HDispObj
    {
        /// <summary>
        /// The entry owns this object: Dispose disposes it, so it should not be shared with code
        /// that keeps using it.
        /// </summary>
        public HObject HObject { get; set; }

        public HDispObjObj(HObject obj)
        {
            HObject = obj;
        }

        public override void DispObj(HWindow window)
        {
            window.DispObj(HObject);
        }

        public override void Dispose()
        {
            // The null check lets an entry built around a null object still be disposed.
            if (HObject != null)
                HObject.Dispose();
        }
    }

    //-Text at a place in window or image coordinates-
    public class HDispObjText : HDispObj
    {
        private string text, coordSystem, color;
        private double row, col;
        private bool bBox;

        public HDispObjText(string text, string coordSystem, double row, double col, string color, bool bBox)
        {
            this.text = text;
            this.coordSystem = coordSystem;
            this.row = row;
            this.col = col;
            this.color = color;
            this.bBox = bBox;
        }

        public override void DispObj(HWindow window)
        {
            // The text carries its own colour and ignores the context's colour. bBox is passed as
            // the string "true" or "false" for the "box" parameter.
            window.DispText(text, coordSystem, row, col, color, "box", bBox ? "true" : "false");
        }
    }

    //-A cross, in the colour and line width of its entry's context-
    public class HDispObjCross : HDispObj
    {
        private double row, column, size, angle;

        public HDispObjCross(double row, double column, double size, double angle)
        {
            this.row = row;
            this.column = column;
            this.size = size;
            this.angle = angle;
        }

        public override void DispObj(HWindow window)
        {
            // HALCON takes the angle in radians.
            window.DispCross(row, column, size, angle);
        }
    }

    //==========================================================
    // One entry of the display list: what it shows, its
    // graphics settings and the caller's tag
    //==========================================================
    public class HObjectEntry
    {
        public HDispObj HDispObj { get; set; }
        public Hashtable gContext { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Starts true, so a new entry is visible until a caller hides it.
        /// </summary>
        public bool IsVisible { get; set; }

        public HObjectEntry(HDispObj obj, Hashtable gc, object tag)
        {
            HDispObj = obj;
            gContext = gc;
            Tag = tag;
            IsVisible = true;
        }
    }
}
