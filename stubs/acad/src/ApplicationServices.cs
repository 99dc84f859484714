// Stand-in for the CAD program's application object (Autodesk.AutoCAD.ApplicationServices): one
// active document with its editor and in-memory drawing. See README, "Stand-ins".
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class Document
    {
        internal Document()
        {
            Database = new Database(true, false);
            Editor = new Editor(Database);
        }

        public Database Database { get; private set; }
        public Editor Editor { get; private set; }

        public TransactionManager TransactionManager
        {
            get { return Database.TransactionManager; }
        }
    }

    public sealed class DocumentCollection
    {
        internal DocumentCollection()
        {
            // This stub always has one active document, created with the collection. In AutoCAD,
            // MdiActiveDocument is null when no drawing is open.
            MdiActiveDocument = new Document();
        }

        public Document MdiActiveDocument { get; private set; }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager
        {
            get { return Core.Application.DocumentManager; }
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static readonly DocumentCollection m_documents = new DocumentCollection();

        public static DocumentCollection DocumentManager
        {
            get { return m_documents; }
        }
    }
}
