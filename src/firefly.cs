/*
 * Plain data for one light: the canvas position of its rotation pivot, its angle in degrees, its
 * packed RGB colour and its ID.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public class Firefly
    {
        public double m_x, m_y, m_angle;
        public int m_color, m_id;

        public Firefly(double x, double y, double angle, int color, int id)
        {
            this.m_x = x;
            this.m_y = y;
            this.m_angle = angle;
            this.m_color = color;
            this.m_id = id;
        }

    }
}
