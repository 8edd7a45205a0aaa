/*
 * Canvas that holds the light controls, with lookups by ID and by point, indexed access, and a
 * reset of every outline to the default colour. Each foreach casts its children to
 * LightingControl, so only such controls may be added.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public class DragCanvas : Canvas
    {

        //------------------------------------------------ 
        // Finds an element within the Canvas, 
        // given its ID. 
        public LightingControl findByID(int ID)
        {
            foreach (LightingControl l in Children)
            {
                if (l.m_ID == ID)
                {
                    return l;
                }
            }
            return null;
        }

        public LightingControl findByPoint(System.Windows.Point p)
        {
            foreach (LightingControl controll in this.Children)
            {
                // Returns the first child in order whose enlarged hit area contains the point, or
                // null.
                if (controll.isPointInControllRect(p))
                {
                    return controll;
                }
            }
            return null;
        }

        public LightingControl getAt(int i)
        {
            return Children[i] as LightingControl;
        }

        public void deselectAll()
        {
            foreach (LightingControl l in this.Children)
            {
                l.m_path.Stroke = new SolidColorBrush(LightingControl.DEFAULT_HIGHLIGHT);
            }
        }

    }
}
