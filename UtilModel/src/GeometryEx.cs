using System;
using System.Collections.Generic;
using System.Drawing;

namespace GeometryEx
{
    public static class Geo
    {
        /// <summary>
        /// Degrees to radians.
        /// </summary>
        public static double Dtr(double dDegree)
        {
            return dDegree * Math.PI / 180.0;
        }
    }

    /// <summary>
    /// A drawing made of CGeoEntity_Data* items, drawn in list order.
    /// </summary>
    public class CGeoEntity
    {
        public List<object> m_ayDrawData = new List<object>();

        public int getDrawDataCount()
        {
            return m_ayDrawData.Count;
        }

        public object getDrawData(int i)
        {
            return m_ayDrawData[i];
        }
    }

    public class CGeoEntity_DataLine
    {
        public PointF m_start;
        public PointF m_end;
        public Color m_Color;
    }

    /// <summary>
    /// Angles in radians.
    /// </summary>
    public class CGeoEntity_DataArc
    {
        public PointF m_center;
        public double m_radiu;
        public double m_startAngle;
        public double m_endAngle;
    }

    public class CGeoEntity_DataCircle
    {
        public PointF m_center;
        public double m_radiu;
    }

    /// <summary>
    /// Three or four corner points in the order a solid takes them.
    /// </summary>
    public class CGeoEntity_DataSolid
    {
        public List<PointF> m_edg = new List<PointF>();
    }

    public class CGeoEntity_DataBox
    {
        public PointF m_BasePoint;
        public double m_Width;
        public double m_Height;
        public double m_Rotate;
        public ContentAlignment m_Align;
        public bool m_Fill;
        public Color m_FillColor;
    }

    /// <summary>
    /// m_Rotate in degrees.
    /// </summary>
    public class CGeoEntity_DataText
    {
        public PointF m_ptText;
        public string m_Text;
        public double m_Rotate;
        public ContentAlignment m_Align;
        public Color m_Color;
    }

    public class CGeoEntity_DataDimension_Aligned
    {
        public PointF m_ptStart;
        public PointF m_ptEnd;
        public PointF m_ptPosition;
    }

    /// <summary>
    /// m_Rotate in degrees.
    /// </summary>
    public class CGeoEntity_DataDimension_Rotated
    {
        public PointF m_ptStart;
        public PointF m_ptEnd;
        public PointF m_ptPosition;
        public double m_Rotate;
    }
}
