// Stand-in for the CAD program's geometry types (Autodesk.AutoCAD.Geometry, Autodesk.AutoCAD.Colors):
// the members that the plug-ins call. See README, "Stand-ins".
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public static Point3d operator +(Point3d pt, Vector3d vt)
        {
            return new Point3d(pt.X + vt.X, pt.Y + vt.Y, pt.Z + vt.Z);
        }

        public static Point3d operator -(Point3d pt, Vector3d vt)
        {
            return new Point3d(pt.X - vt.X, pt.Y - vt.Y, pt.Z - vt.Z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
        }
    }

    public struct Point2d
    {
        public Point2d(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        /// <summary>
        /// This vector turned by the angle (radians) about the axis, right-handed; the vector
        /// itself is left as it is.
        /// </summary>
        public Vector3d RotateBy(double angle, Vector3d axis)
        {
            double len = Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            double kx = axis.X / len, ky = axis.Y / len, kz = axis.Z / len;
            double c = Math.Cos(angle), s = Math.Sin(angle);
            double dot = kx * X + ky * Y + kz * Z;
            // Rodrigues: v cos + (k x v) sin + k (k . v)(1 - cos)
            return new Vector3d(
                X * c + (ky * Z - kz * Y) * s + kx * dot * (1 - c),
                Y * c + (kz * X - kx * Z) * s + ky * dot * (1 - c),
                Z * c + (kx * Y - ky * X) * s + kz * dot * (1 - c));
        }

        public static Vector3d operator *(Vector3d vt, double d)
        {
            return new Vector3d(vt.X * d, vt.Y * d, vt.Z * d);
        }

        public static Vector3d operator /(Vector3d vt, double d)
        {
            return new Vector3d(vt.X / d, vt.Y / d, vt.Z / d);
        }
    }

    /// <summary>
    /// A coordinate system; the stand-in's only one is the world's.
    /// </summary>
    public struct Matrix3d
    {
        public static Matrix3d Identity
        {
            get { return new Matrix3d(); }
        }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public sealed class Color
    {
        public static Color FromColor(System.Drawing.Color value)
        {
            return new Color();
        }
    }
}
