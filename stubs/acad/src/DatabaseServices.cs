// Stand-in for the CAD program's drawing database (Autodesk.AutoCAD.DatabaseServices), which can't
// be had here: an in-memory drawing with model space, a block table with named and anonymous (*U)
// blocks, the entity types the plug-ins create, custom summary properties, and transactions that
// commit or roll back what was added or erased. Reading a DWG file is beyond it. See README,
// "Stand-ins".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead = 0,
        ForWrite = 1,
    }

    public enum AttachmentPoint
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        MiddleLeft = 4,
        MiddleCenter = 5,
        MiddleRight = 6,
        BottomLeft = 7,
        BottomCenter = 8,
        BottomRight = 9,
    }

    /// <summary>
    /// A LISP value with its result type code (RTSTR, RTSHORT and so on).
    /// </summary>
    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) : this()
        {
            // The type code is dropped here, so only Value can be read back. AutoCAD's TypedValue
            // keeps the code as TypeCode.
            Value = value;
        }

        public object Value { get; private set; }
    }

    /// <summary>
    /// A LISP list of typed values.
    /// </summary>
    public sealed class ResultBuffer : IEnumerable, IDisposable
    {
        private readonly List<TypedValue> m_values = new List<TypedValue>();

        public ResultBuffer()
        {
        }

        public void Add(TypedValue value)
        {
            m_values.Add(value);
        }

        public ResultBufferEnumerator GetEnumerator()
        {
            return new ResultBufferEnumerator(m_values);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public sealed class ResultBufferEnumerator : IEnumerator
    {
        private readonly List<TypedValue> m_values;
        private int m_index = -1;

        internal ResultBufferEnumerator(List<TypedValue> values)
        {
            m_values = values;
        }

        public TypedValue Current
        {
            get { return m_values[m_index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return ++m_index < m_values.Count;
        }

        public void Reset()
        {
            m_index = -1;
        }
    }

    public struct Handle
    {
        public Handle(long value) : this()
        {
            Value = value;
        }

        public long Value { get; private set; }

        public override string ToString()
        {
            return Value.ToString("X");
        }
    }

    /// <summary>
    /// Names one object of a database by its handle.
    /// </summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(Database database, long handle) : this()
        {
            Database = database;
            m_handle = handle;
        }

        private readonly long m_handle;

        public static ObjectId Null
        {
            get { return new ObjectId(); }
        }

        public Database Database { get; private set; }

        public bool IsNull
        {
            get { return m_handle == 0; }
        }

        public Handle Handle
        {
            get { return new Handle(m_handle); }
        }

        public bool IsErased
        {
            get { return !IsNull && Database.Lookup(this).IsErased; }
        }

        public bool Equals(ObjectId other)
        {
            return m_handle == other.m_handle && Database == other.Database;
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectId && Equals((ObjectId)obj);
        }

        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }

        public static bool operator ==(ObjectId a, ObjectId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ObjectId a, ObjectId b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "(" + m_handle + ")";
        }
    }

    public sealed class ObjectIdCollection : IEnumerable
    {
        private readonly List<ObjectId> m_ids = new List<ObjectId>();

        public int Add(ObjectId id)
        {
            m_ids.Add(id);
            return m_ids.Count - 1;
        }

        public IEnumerator GetEnumerator()
        {
            return m_ids.GetEnumerator();
        }
    }

    public abstract class DBObject : IDisposable
    {
        public ObjectId ObjectId { get; internal set; }
        public bool IsErased { get; private set; }

        public Database Database
        {
            get { return ObjectId.Database; }
        }

        /// <summary>
        /// Erases the object; a transaction that is not committed brings it back.
        /// </summary>
        public void Erase()
        {
            if (ObjectId.IsNull || IsErased)
            {
                throw new InvalidOperationException("eWasErased or not in a database");
            }
            IsErased = true;
            Database.LogUndo(() => IsErased = false);
        }

        /// <summary>
        /// Does nothing here, because objects are never held read-only in this stub. AutoCAD's
        /// UpgradeOpen raises an object opened for read to write mode.
        /// </summary>
        public void UpgradeOpen()
        {
        }

        /// <summary>
        /// A copy that belongs to no database.
        /// </summary>
        internal virtual DBObject CloneObject()
        {
            DBObject copy = (DBObject)MemberwiseClone();
            copy.ObjectId = ObjectId.Null;
            copy.IsErased = false;
            return copy;
        }

        public void Dispose()
        {
        }

        protected static string Points(params Point3d[] points)
        {
            return string.Join(" ", points.Select(p => p.ToString()).ToArray());
        }

        protected static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public abstract class Entity : DBObject
    {
        public Colors.Color Color { get; set; }
    }

    public class Line : Entity
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }

        public override string ToString()
        {
            return "Line " + Points(StartPoint, EndPoint);
        }
    }

    public class Circle : Entity
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }

        public override string ToString()
        {
            return "Circle " + Points(Center) + " r=" + Number(Radius);
        }
    }

    public class Arc : Circle
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public override string ToString()
        {
            return "Arc " + Points(Center) + " r=" + Number(Radius) + " " + Number(StartAngle) + ".." + Number(EndAngle);
        }
    }

    /// <summary>
    /// A filled shape of three or four corners, taken in the order 1, 2, 4, 3.
    /// </summary>
    public class Solid : Entity
    {
        private Point3d[] m_points = new Point3d[4];

        public Solid()
        {
        }

        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4)
        {
            m_points = new Point3d[] { pointer1, pointer2, pointer3, pointer4 };
        }

        public void SetPointAt(short index, Point3d point)
        {
            m_points[index] = point;
        }

        internal override DBObject CloneObject()
        {
            Solid copy = (Solid)base.CloneObject();
            copy.m_points = (Point3d[])m_points.Clone();
            return copy;
        }

        public override string ToString()
        {
            return "Solid " + Points(m_points);
        }
    }

    public class Polyline : Entity
    {
        private Point2d[] m_points;

        public Polyline(int vertices)
        {
            m_points = new Point2d[vertices];
        }

        public bool Closed { get; set; }

        public void SetPointAt(int index, Point2d point)
        {
            m_points[index] = point;
        }

        internal override DBObject CloneObject()
        {
            Polyline copy = (Polyline)base.CloneObject();
            copy.m_points = (Point2d[])m_points.Clone();
            return copy;
        }

        public override string ToString()
        {
            return "Polyline" + (Closed ? " closed " : " ") + Points(m_points.Select(p => new Point3d(p.X, p.Y, 0)).ToArray());
        }
    }

    public class MText : Entity
    {
        public MText()
        {
            TextHeight = 2.5;
            Attachment = AttachmentPoint.TopLeft;
        }

        public double TextHeight { get; set; }
        public double Rotation { get; set; }
        public string Contents { get; set; }
        public Point3d Location { get; set; }
        public AttachmentPoint Attachment { get; set; }

        public override string ToString()
        {
            return "MText " + Points(Location) + " \"" + Contents + "\" h=" + Number(TextHeight);
        }
    }

    public abstract class Dimension : Entity
    {
        public double Dimscale { get; set; }
    }

    public class AlignedDimension : Dimension
    {
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }

        public override string ToString()
        {
            return GetType().Name + " " + Points(XLine1Point, XLine2Point, DimLinePoint);
        }
    }

    public class RotatedDimension : AlignedDimension
    {
        public double Rotation { get; set; }
    }

    /// <summary>
    /// An insert of a block definition at a position.
    /// </summary>
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; private set; }

        public string Name
        {
            get { return BlockTableRecord.IsNull ? "" : ((BlockTableRecord)BlockTableRecord.Database.Lookup(BlockTableRecord)).Name; }
        }

        public override string ToString()
        {
            return "BlockReference " + Name + " " + Points(Position);
        }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A table of named records.
    /// </summary>
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly List<ObjectId> m_records = new List<ObjectId>();

        public bool Has(string key)
        {
            return !Find(key).IsNull;
        }

        public ObjectId this[string key]
        {
            get
            {
                ObjectId id = Find(key);
                if (id.IsNull)
                {
                    // A missing name throws KeyNotFoundException here. AutoCAD throws its own
                    // runtime exception with eKeyNotFound, so a catch written for one kind misses
                    // the other.
                    throw new KeyNotFoundException(key);
                }
                return id;
            }
        }

        private ObjectId Find(string key)
        {
            return m_records.FirstOrDefault(id => !id.IsErased && string.Compare(((SymbolTableRecord)Database.Lookup(id)).Name, key, true) == 0);
        }

        /// <summary>
        /// A record whose name is already in the table is added here without complaint, and Find
        /// then returns the older one. AutoCAD refuses a duplicate record name.
        /// </summary>
        public ObjectId Add(SymbolTableRecord record)
        {
            Database.Register(record);
            m_records.Add(record.ObjectId);
            Database.LogUndo(() => m_records.Remove(record.ObjectId));
            return record.ObjectId;
        }

        public IEnumerator GetEnumerator()
        {
            return m_records.Where(id => !id.IsErased).GetEnumerator();
        }
    }

    public sealed class BlockTable : SymbolTable
    {
    }

    public sealed class RegAppTable : SymbolTable
    {
    }

    public sealed class RegAppTableRecord : SymbolTableRecord
    {
    }

    /// <summary>
    /// A block definition, or model space: its entities in the order they were added.
    /// </summary>
    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";

        internal readonly List<ObjectId> m_entities = new List<ObjectId>();

        public Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            Database.Register(entity);
            m_entities.Add(entity.ObjectId);
            Database.LogUndo(() => m_entities.Remove(entity.ObjectId));
            return entity.ObjectId;
        }

        /// <summary>
        /// The ids of the entities that are not erased.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_entities.Where(id => !id.IsErased).GetEnumerator();
        }
    }

    /// <summary>
    /// The drawing's summary information and its custom properties, in the order they were set.
    /// </summary>
    public sealed class DatabaseSummaryInfo
    {
        internal DatabaseSummaryInfo(OrderedDictionary custom)
        {
            m_custom = custom;
        }

        internal readonly OrderedDictionary m_custom;
    }

    public sealed class DatabaseSummaryInfoBuilder
    {
        public DatabaseSummaryInfoBuilder()
        {
            CustomPropertyTable = new OrderedDictionary();
        }

        public DatabaseSummaryInfoBuilder(DatabaseSummaryInfo info)
        {
            CustomPropertyTable = new OrderedDictionary();
            foreach (DictionaryEntry de in info.m_custom)
            {
                CustomPropertyTable.Add(de.Key, de.Value);
            }
        }

        public IDictionary CustomPropertyTable { get; private set; }

        public DatabaseSummaryInfo ToDatabaseSummaryInfo()
        {
            OrderedDictionary custom = new OrderedDictionary();
            foreach (DictionaryEntry de in CustomPropertyTable)
            {
                custom.Add(de.Key, de.Value);
            }
            return new DatabaseSummaryInfo(custom);
        }
    }

    public class Transaction : IDisposable
    {
        private readonly TransactionManager m_manager;
        internal readonly List<Action> m_undo = new List<Action>();
        private bool m_done;

        internal Transaction(TransactionManager manager)
        {
            m_manager = manager;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return m_manager.GetObject(id, mode);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            return m_manager.GetObject(id, mode, openErased);
        }

        /// <summary>
        /// Does nothing here, because Register already logs the undo when an entity or record is
        /// added. In AutoCAD this call is what hands a new object to the transaction.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        /// <summary>
        /// Keeps what the transaction did; inside another transaction, that one decides.
        /// </summary>
        public void Commit()
        {
            m_manager.End(this, true);
            m_done = true;
        }

        /// <summary>
        /// Undoes, newest first, what the transaction did unless it was committed.
        /// </summary>
        public void Dispose()
        {
            if (!m_done)
            {
                m_done = true;
                m_manager.End(this, false);
            }
        }
    }

    public class TransactionManager
    {
        private readonly Database m_database;
        private readonly List<Transaction> m_open = new List<Transaction>();

        internal TransactionManager(Database database)
        {
            m_database = database;
        }

        public Transaction TopTransaction
        {
            get { return m_open.Count == 0 ? null : m_open[m_open.Count - 1]; }
        }

        public Transaction StartTransaction()
        {
            Transaction trans = new Transaction(this);
            m_open.Add(trans);
            return trans;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return GetObject(id, mode, false);
        }

        /// <summary>
        /// The mode is ignored here, so an object opened ForRead can still be changed. AutoCAD
        /// throws eNotOpenForWrite on such a change.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            DBObject obj = m_database.Lookup(id);
            if (obj.IsErased && !openErased)
            {
                throw new InvalidOperationException("eWasErased");
            }
            return obj;
        }

        internal void End(Transaction trans, bool commit)
        {
            m_open.Remove(trans);
            if (!commit)
            {
                for (int i = trans.m_undo.Count - 1; i >= 0; i--)
                {
                    trans.m_undo[i]();
                }
            }
            else if (TopTransaction != null)
            {
                TopTransaction.m_undo.AddRange(trans.m_undo);
            }
            trans.m_undo.Clear();
        }
    }

    /// <summary>
    /// An in-memory drawing: a block table with model space, a registered-application table, and
    /// summary information.
    /// </summary>
    public sealed class Database : IDisposable
    {
        private readonly Dictionary<long, DBObject> m_objects = new Dictionary<long, DBObject>();
        private long m_nextHandle = 1;
        private int m_nextAnonymous = 1;

        /// <summary>
        /// Both flags are ignored, and model space is always built. In AutoCAD, Database(false,
        /// ...) gives an empty database meant for reading a file into.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTableId = Register(new BlockTable());
            RegAppTableId = Register(new RegAppTable());
            SummaryInfo = new DatabaseSummaryInfoBuilder().ToDatabaseSummaryInfo();
            Dimscale = 1.0;
            BlockTable table = (BlockTable)Lookup(BlockTableId);
            table.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        public TransactionManager TransactionManager { get; private set; }
        public ObjectId BlockTableId { get; private set; }
        public ObjectId RegAppTableId { get; private set; }
        public DatabaseSummaryInfo SummaryInfo { get; set; }
        public double Dimscale { get; set; }

        /// <summary>
        /// The base point of the drawing when it is inserted as a block.
        /// </summary>
        public Point3d Insbase { get; set; }

        public BlockTableRecord ModelSpaceRecord
        {
            get { return (BlockTableRecord)Lookup(((BlockTable)Lookup(BlockTableId))[BlockTableRecord.ModelSpace]); }
        }

        internal ObjectId Register(DBObject obj)
        {
            long handle = m_nextHandle++;
            obj.ObjectId = new ObjectId(this, handle);
            m_objects.Add(handle, obj);
            LogUndo(() => m_objects.Remove(handle));
            return obj.ObjectId;
        }

        internal DBObject Lookup(ObjectId id)
        {
            DBObject obj;
            if (id.Database != this || !m_objects.TryGetValue(id.Handle.Value, out obj))
            {
                throw new ArgumentException("eInvalidObjectId " + id);
            }
            return obj;
        }

        /// <summary>
        /// Records how to undo a change, in the newest open transaction; outside one a change
        /// stays.
        /// </summary>
        internal void LogUndo(Action undo)
        {
            if (TransactionManager.TopTransaction != null)
            {
                TransactionManager.TopTransaction.m_undo.Add(undo);
            }
        }

        /// <summary>
        /// Reading a DWG file is beyond this stand-in.
        /// </summary>
        public void ReadDwgFile(string fileName, FileShare mode, bool allowCPConversion, string password)
        {
            throw new NotSupportedException("The CAD stand-in cannot read DWG files: " + fileName);
        }

        /// <summary>
        /// A new drawing holding copies of the entities, with the base point as its Insbase.
        /// </summary>
        public Database Wblock(ObjectIdCollection ids, Point3d basePoint)
        {
            Database db = new Database(true, true);
            db.Insbase = basePoint;
            BlockTableRecord model = db.ModelSpaceRecord;
            foreach (ObjectId id in ids)
            {
                model.AppendEntity((Entity)Lookup(id).CloneObject());
            }
            return db;
        }

        /// <summary>
        /// Makes the model space of the source drawing a block definition named blockName; "*U"
        /// asks for a new anonymous name (*U1, *U2, ...). A block of that name is replaced.
        /// </summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            BlockTable table = (BlockTable)Lookup(BlockTableId);
            if (string.Compare(blockName, "*U", true) == 0)
            {
                blockName = "*U" + m_nextAnonymous++;
            }
            else if (table.Has(blockName))
            {
                Lookup(table[blockName]).Erase();
            }
            BlockTableRecord btr = new BlockTableRecord { Name = blockName, Origin = dataBase.Insbase };
            table.Add(btr);
            CopyEntities(dataBase, btr);
            return btr.ObjectId;
        }

        /// <summary>
        /// Copies the source drawing's model space into this one's (only the world system is known
        /// here).
        /// </summary>
        public void Insert(Matrix3d transform, Database dataBase, bool preserveSourceDatabase)
        {
            // The transform is not applied here, so copied entities keep their source coordinates.
            // AutoCAD transforms them by the matrix.
            CopyEntities(dataBase, ModelSpaceRecord);
        }

        private static void CopyEntities(Database source, BlockTableRecord target)
        {
            foreach (ObjectId id in source.ModelSpaceRecord)
            {
                target.AppendEntity((Entity)source.Lookup(id).CloneObject());
            }
        }

        /// <summary>
        /// The drawing as text: one line per entity in model space, then each block with its entity
        /// count.
        /// </summary>
        public IEnumerable<string> Describe()
        {
            foreach (ObjectId id in ModelSpaceRecord)
            {
                yield return Lookup(id).ToString();
            }
            foreach (ObjectId id in (BlockTable)Lookup(BlockTableId))
            {
                BlockTableRecord btr = (BlockTableRecord)Lookup(id);
                if (btr.Name != BlockTableRecord.ModelSpace)
                {
                    yield return "Block " + btr.Name + " " + btr.Origin + ": " + btr.Cast<ObjectId>().Count() + " entities";
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
