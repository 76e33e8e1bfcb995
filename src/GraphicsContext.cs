/*
 * Collects window display settings under nine fixed string keys in a Hashtable and later pushes a
 * table of them onto an HWindow. Each set...Attribute call stores or overwrites one key.
 * copyContextList gives a shallow copy that a display-list entry can keep, so later setter calls
 * or clear on this context leave that copy unchanged. applyContext walks such a table and calls
 * the matching HWindow setter for each key, passing the message of any refused setting to
 * gcNotification and going on with the rest.
 */
using System.Collections;

using HalconDotNet;

namespace HalROIs
{
    //==========================================================
    // Graphics settings of a display-list entry, kept in a
    // Hashtable keyed by mode name and applied to a window.
    //==========================================================
    public class GraphicsContext
    {
        /// <summary>
        /// Each key's value must have the type applyContext casts it to: string for most keys, int
        /// for Colored and LineWidth, and HTuple for LineStyle. A value of another type throws
        /// InvalidCastException, which the catch in applyContext does not handle.
        /// </summary>
        public const string GC_COLOR = "Color";
        public const string GC_DRAWMODE = "DrawMode";
        public const string GC_LUT = "Lut";
        public const string GC_PAINT = "Paint";
        public const string GC_SHAPE = "Shape";
        public const string GC_COLORED = "Colored";
        public const string GC_LINEWIDTH = "LineWidth";
        public const string GC_LINESTYLE = "LineStyle";
        public const string GC_FONT = "Font";

        private Hashtable graphicalSettings;

        // Told the message of a setting the window refuses.
        public GCDelegate gcNotification;

        public GraphicsContext()
        {
            // Initial capacity 10 with a low load factor of 0.2 (Hashtable accepts 0.1 to 1.0),
            // which trades memory for fewer collisions.
            graphicalSettings = new Hashtable(10, 0.2f);
        }

        public void setColorAttribute(string val) { graphicalSettings[GC_COLOR] = val; }
        public void setDrawModeAttribute(string val) { graphicalSettings[GC_DRAWMODE] = val; }
        public void setLutAttribute(string val) { graphicalSettings[GC_LUT] = val; }
        public void setPaintAttribute(string val) { graphicalSettings[GC_PAINT] = val; }
        public void setShapeAttribute(string val) { graphicalSettings[GC_SHAPE] = val; }
        public void setColoredAttribute(int val) { graphicalSettings[GC_COLORED] = val; }
        public void setLineWidthAttribute(int val) { graphicalSettings[GC_LINEWIDTH] = val; }
        public void setLineStyleAttribute(HTuple val) { graphicalSettings[GC_LINESTYLE] = val; }
        public void setFontAttribute(string val) { graphicalSettings[GC_FONT] = val; }

        /// <summary>
        /// The copy is shallow: a new table whose values are the same objects, so an HTuple line
        /// style is shared with this context.
        /// </summary>
        public Hashtable copyContextList()
        {
            return (Hashtable)graphicalSettings.Clone();
        }

        public void clear()
        {
            graphicalSettings.Clear();
        }

        //设置窗口的显示属性，窗口拒绝的设置通知gcNotification
        public void applyContext(HWindow window, Hashtable cContext)
        {
            // Keys are visited in Hashtable order, not in the order the setters were called. Keys
            // outside the nine constants fall through the switch unused, and settings missing from
            // the table stay as the window last had them.
            foreach (DictionaryEntry entry in cContext)
            {
                // The try sits inside the loop, so one refused value skips only its own key.
                try
                {
                    switch ((string)entry.Key)
                    {
                        case GC_COLOR: window.SetColor((string)entry.Value); break;
                        case GC_DRAWMODE: window.SetDraw((string)entry.Value); break;
                        case GC_LUT: window.SetLut((string)entry.Value); break;
                        case GC_PAINT: window.SetPaint((string)entry.Value); break;
                        case GC_SHAPE: window.SetShape((string)entry.Value); break;
                        case GC_COLORED: window.SetColored((int)entry.Value); break;
                        case GC_LINEWIDTH: window.SetLineWidth((int)entry.Value); break;
                        case GC_LINESTYLE: window.SetLineStyle((HTuple)entry.Value); break;
                        case GC_FONT: window.SetFont((string)entry.Value); break;
                    }
                }
                catch (HalconException e)
                {
                    // With no subscriber, the error is dropped without trace.
                    if (gcNotification != null)
                        gcNotification(e.Message);
                }
            }
        }
    }
}
