// Stand-in for the CAD program's editor (Autodesk.AutoCAD.EditorInput): messages go to standard
// output, and a prompt's answer is read from standard input, one line each (an empty line or the
// end of input cancels). See README, "Stand-ins".
using System;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        Cancel = -5002,
        Error = -5001,
        OK = 5100,
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    /// <summary>
    /// Options of a prompt that may draw a rubber band from a base point.
    /// </summary>
    public abstract class PromptCornerOptions : PromptOptions
    {
        protected PromptCornerOptions(string message) : base(message)
        {
        }

        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public sealed class PromptPointOptions : PromptCornerOptions
    {
        public PromptPointOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptDistanceOptions : PromptCornerOptions
    {
        public PromptDistanceOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptAngleOptions : PromptCornerOptions
    {
        public PromptAngleOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptEntityOptions : PromptOptions
    {
        public PromptEntityOptions(string message) : base(message)
        {
        }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status)
        {
            Status = status;
        }

        public PromptStatus Status { get; private set; }
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) : base(status)
        {
            Value = value;
        }

        public Point3d Value { get; private set; }
    }

    public sealed class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value) : base(status)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }

    public sealed class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id, Point3d pickedPoint) : base(status)
        {
            ObjectId = id;
            PickedPoint = pickedPoint;
        }

        public ObjectId ObjectId { get; private set; }
        public Point3d PickedPoint { get; private set; }
    }

    public sealed class PromptPointOptionsEventArgs : EventArgs
    {
        internal PromptPointOptionsEventArgs(PromptPointOptions options) { Options = options; }
        public PromptPointOptions Options { get; private set; }
    }

    public sealed class PromptPointResultEventArgs : EventArgs
    {
        internal PromptPointResultEventArgs(PromptPointResult result) { Result = result; }
        public PromptPointResult Result { get; private set; }
    }

    public sealed class PromptAngleOptionsEventArgs : EventArgs
    {
        internal PromptAngleOptionsEventArgs(PromptAngleOptions options) { Options = options; }
        public PromptAngleOptions Options { get; private set; }
    }

    public sealed class PromptDoubleResultEventArgs : EventArgs
    {
        internal PromptDoubleResultEventArgs(PromptDoubleResult result) { Result = result; }
        public PromptDoubleResult Result { get; private set; }
    }

    public sealed class PromptEntityOptionsEventArgs : EventArgs
    {
        internal PromptEntityOptionsEventArgs(PromptEntityOptions options) { Options = options; }
        public PromptEntityOptions Options { get; private set; }
    }

    public sealed class PromptEntityResultEventArgs : EventArgs
    {
        internal PromptEntityResultEventArgs(PromptEntityResult result) { Result = result; }
        public PromptEntityResult Result { get; private set; }
    }

    public delegate void PromptPointOptionsEventHandler(object sender, PromptPointOptionsEventArgs e);
    public delegate void PromptPointResultEventHandler(object sender, PromptPointResultEventArgs e);
    public delegate void PromptAngleOptionsEventHandler(object sender, PromptAngleOptionsEventArgs e);
    public delegate void PromptDoubleResultEventHandler(object sender, PromptDoubleResultEventArgs e);

    public sealed class Editor
    {
        private readonly Database m_database;

        internal Editor(Database database)
        {
            m_database = database;
        }

        public event PromptPointOptionsEventHandler PromptingForPoint;
        public event PromptPointResultEventHandler PromptedForPoint;
        public event PromptAngleOptionsEventHandler PromptingForAngle;
        public event PromptDoubleResultEventHandler PromptedForAngle;

        public Matrix3d CurrentUserCoordinateSystem
        {
            // Always the identity in this stub, whereas AutoCAD gives the current UCS, which
            // differs once the user has set one.
            get { return Matrix3d.Identity; }
        }

        public void WriteMessage(string message)
        {
            Console.Write(message);
        }

        /// <summary>
        /// Writes the prompt and reads the answer's line; null when it is empty or input has ended.
        /// </summary>
        private static string[] Answer(string message)
        {
            Console.Write(message + " ");
            string line = Console.In.ReadLine();
            Console.WriteLine();
            return string.IsNullOrEmpty(line == null ? null : line.Trim()) ? null : line.Trim().Split(',');
        }

        private static bool Numbers(string[] answer, int least, out double[] values)
        {
            values = new double[3];
            if (answer == null || answer.Length < least || answer.Length > 3)
            {
                return false;
            }
            for (int i = 0; i < answer.Length; i++)
            {
                if (!double.TryParse(answer[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static PromptStatus Status(string[] answer, bool valid)
        {
            return answer == null ? PromptStatus.Cancel : valid ? PromptStatus.OK : PromptStatus.Error;
        }

        /// <summary>
        /// Reads "x,y" or "x,y,z".
        /// </summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            if (PromptingForPoint != null) PromptingForPoint(this, new PromptPointOptionsEventArgs(options));
            string[] answer = Answer(options.Message);
            double[] v;
            bool valid = Numbers(answer, 2, out v);
            PromptPointResult result = new PromptPointResult(Status(answer, valid), new Point3d(v[0], v[1], v[2]));
            if (PromptedForPoint != null) PromptedForPoint(this, new PromptPointResultEventArgs(result));
            return result;
        }

        /// <summary>
        /// Reads one number and gives it times the scale.
        /// </summary>
        private static PromptDoubleResult Number(string message, double scale)
        {
            string[] answer = Answer(message);
            double[] v;
            bool valid = Numbers(answer, 1, out v) && answer.Length == 1;
            return new PromptDoubleResult(Status(answer, valid), v[0] * scale);
        }

        public PromptDoubleResult GetDistance(PromptDistanceOptions options)
        {
            return Number(options.Message, 1);
        }

        /// <summary>
        /// Reads an angle in degrees and gives it in radians.
        /// </summary>
        public PromptDoubleResult GetAngle(PromptAngleOptions options)
        {
            if (PromptingForAngle != null) PromptingForAngle(this, new PromptAngleOptionsEventArgs(options));
            PromptDoubleResult result = Number(options.Message, Math.PI / 180.0);
            if (PromptedForAngle != null) PromptedForAngle(this, new PromptDoubleResultEventArgs(result));
            return result;
        }

        /// <summary>
        /// Reads the number of an entity in model space, as "N" or "(N)".
        /// </summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            string[] answer = Answer(options.Message);
            long handle;
            if (answer == null)
            {
                return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null, new Point3d());
            }
            foreach (ObjectId id in m_database.ModelSpaceRecord)
            {
                if (long.TryParse(answer[0].Trim('(', ')'), out handle) && id.Handle.Value == handle)
                {
                    // The picked point is always the origin in this stub, whereas AutoCAD gives
                    // the point the user picked on the entity.
                    return new PromptEntityResult(PromptStatus.OK, id, new Point3d());
                }
            }
            return new PromptEntityResult(PromptStatus.Error, ObjectId.Null, new Point3d());
        }
    }
}
