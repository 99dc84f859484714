/*
 * Wraps common drawing operations on the active document's database: adding, inserting, listing,
 * erasing and grouping entities, registering application names, and asking the user for points,
 * distances, angles and picks. Almost every method is static and looks up the active document
 * again on each call, so results always apply to whichever drawing is current at that moment.
 * Geometry described by CGeoEntity draw data flows through the CreateEntity overloads, which build
 * native entities and pass each one to appendEntity to be written to model space. Prompt helpers
 * share a set of static fields that event handlers overwrite while a point or angle prompt is
 * running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Microsoft.Win32;
using GeometryEx;

using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using TransactionManager = Autodesk.AutoCAD.DatabaseServices.TransactionManager;


namespace cadnet
{
    /// <summary>
    /// Holds no shared drawing state for its static helpers; the instance fields are filled only
    /// when an object is constructed.
    /// </summary>
    public class AcadTool
    {
        /// <summary>
        /// Editor, database and transaction manager of the document that was active when this
        /// instance was constructed. They are not refreshed if another document becomes active
        /// later.
        /// </summary>
        public Editor currentEditor;
        public Database currentDb;
        public TransactionManager currentTm;
        /// <summary>
        /// The six static fields below keep the last options and results delivered by the prompt
        /// event handlers. Each new prompt overwrites them, so they describe only the most recent
        /// point or angle prompt.
        /// </summary>
        static PromptAngleOptions useThisAngleOption;
        static PromptDoubleResult useThisAngleResult;
        static PromptPointOptions useThisPointOption;
        static PromptPointResult useThisPointResult;
        static PromptEntityOptions useThisEntityOption;
        static PromptEntityResult useThisEntityResult;
        /// <summary>
        /// Needs an active document at construction; MdiActiveDocument is dereferenced directly.
        /// </summary>
        public AcadTool()
        {
            currentEditor = AcAp.DocumentManager.MdiActiveDocument.Editor;
            currentDb = AcAp.DocumentManager.MdiActiveDocument.Database;
            currentTm = AcAp.DocumentManager.MdiActiveDocument.Database.TransactionManager;

        }


        /// <summary>
        /// Returns the handle's text form, which AutoCAD writes in hexadecimal.
        /// </summary>
        public static string GetObjectHandle(ObjectId eId)
        {
            return eId.Handle.ToString();
        }


        /// <summary>
        /// Produces one handle string per id, in the same order as the input list, so index i of
        /// the result belongs to ayIds[i].
        /// </summary>
        public static List<string> GetObjectHandle(List<ObjectId> ayIds)
        {
            int i;
            List<string> ayHandles = new List<string>();
            for (i = 0; i < ayIds.Count; i++)
            {
                ayHandles.Add(ayIds[i].Handle.ToString());
            }
            return ayHandles;
        }

        /// <summary>
        /// 加入实体
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        public static ObjectId appendEntity(Entity ent)
        {
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database;
            //set our transaction
            TransactionManager tm = db.TransactionManager;

            // Stays Null unless the append succeeds, which makes Null the failure signal for every
            // CreateEntity overload built on this method.
            ObjectId resultId = ObjectId.Null;

            Transaction trans = tm.StartTransaction();
            try
            {
                // Get the block table for the current database
                BlockTable blkTbl = (BlockTable)tm.GetObject(db.BlockTableId, OpenMode.ForRead, false);
                //write the entity to the table
                BlockTableRecord blkTblRec = (BlockTableRecord)tm.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false);
                // Appending gives the entity its ObjectId, so the id must be read after this call
                // and not before it.
                blkTblRec.AppendEntity(ent);
                resultId = ent.ObjectId;
                //Close the transaction
                trans.AddNewlyCreatedDBObject(ent, true);
                trans.Commit();
                trans.Dispose();
            }
            catch (System.Exception ex)
            {
                // The entity was never committed to the database, so it is released here instead
                // of being left orphaned in memory.
                ent.Dispose();
                WriteMessage("\n" + ex.Message);
            }
            trans.Dispose();
            return resultId;
        }


        /// <summary>
        /// 插入Dwg
        /// </summary>
        /// <param name="sDwgFile"></param>
        /// <returns></returns>
        public static long insertDwg(string sDwgFile)
        {
            // Returns 0 on success and -1 if reading or inserting fails for any reason.
            long lAck = 0;

            // A side database with no default drawing and no document; it only holds the file's
            // contents until they are copied into the active drawing.
            Database dwgdb = new Database(false, true);
            try
            {
                //构造一个新的DWG文件，DWG实际内容是装入到DWGDB中的
                dwgdb.ReadDwgFile(sDwgFile, FileShare.Read, true, null);
                // Transforming by the current UCS matrix places the file's geometry relative to
                // the user's coordinate system rather than the world system.
                Matrix3d matrix = AcAp.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
                AcAp.DocumentManager.MdiActiveDocument.Database.Insert(matrix, dwgdb, true);
            }
            catch (System.Exception)
            {
                lAck = -1;
            }
            // Reached on both the success and failure paths, so the side database is released once
            // either way.
            dwgdb.Dispose();
            return lAck;

        }
        /// <summary>
        /// 导入文件
        /// </summary>
        /// <param name="sDwgFile">文件名称</param>
        /// <param name="sBlockName">块名(重命名)</param>
        /// <returns></returns>
        public static ObjectId insertDwg(string sDwgFile, string sBlockName)
        {
            ObjectId ackBtr;
            Database dwgdb = new Database(false, true);
            try
            {
                //构造一个新的DWG文件，DWG实际内容是装入到DWGDB中的
                dwgdb.ReadDwgFile(sDwgFile, FileShare.Read, true, null);
                ackBtr = AcAp.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, dwgdb, true);
            }
            catch (System.Exception)
            {
                ackBtr = ObjectId.Null;
            }
            dwgdb.Dispose();
            return ackBtr;

        }

        /// <summary>
        /// 取当前图所有实体
        /// </summary>
        /// <returns></returns>
        public static List<ObjectId> getAllEntities()
        {
            // Lists the ids of every object in model space of the active drawing. Any error while
            // opening the tables is swallowed, so an empty or partial list is possible, and
            // callers cannot tell it apart from an empty drawing.
            List<ObjectId> ayIds = new List<ObjectId>();
            Database dwgdb = AcAp.DocumentManager.MdiActiveDocument.Database;
            //set our transaction
            TransactionManager tm = dwgdb.TransactionManager;
            ObjectId BlockId = dwgdb.BlockTableId;

            // Used for reading only and disposed without a commit, which leaves the drawing
            // unchanged.
            Transaction trans = tm.StartTransaction();
            try
            {
                // Get the block table for the current database
                BlockTable blkTbl = (BlockTable)tm.GetObject(BlockId, OpenMode.ForRead, true);
                BlockTableRecord blkTblRec = (BlockTableRecord)tm.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForRead);

                foreach (ObjectId idt in blkTblRec)
                {
                    ayIds.Add(idt);
                }

            }
            catch (System.Exception)
            {

            }
            trans.Dispose();
            return ayIds;
        }



        /// <summary>
        /// 是否数字
        /// </summary>
        /// <param name="sInput"></param>
        /// <param name="dResult"></param>
        /// <returns></returns>
        public static bool isNumeric(string sInput, out double dResult)
        {
            dResult = 0;
            bool bAsNumeric = false;
            try
            {
                dResult = Convert.ToDouble(sInput);
                bAsNumeric = true;
            }
            catch (System.Exception)
            {

            }
            return bAsNumeric;
        }
        /// <summary>
        /// 点坐标
        /// </summary>
        /// <param name="sInput"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool isPoint3d(string sInput, out Point3d pt)
        {
            // Accepts text of the form "x,y" or "x,y,z". "3,4" yields (3,4,0) and returns true;
            // "3,4,abc" also returns true with z = 0, because only x and y decide validity; "a,4"
            // returns false with the origin.
            pt = new Point3d(0, 0, 0);
            bool bAsPoint3d = false;
            string[] ay = sInput.Split(',');
            double x, y, z = 0;
            if (ay.Length >= 2 && isNumeric(ay[0], out x) && isNumeric(ay[1], out y))
            {
                // x,y有效
                bAsPoint3d = true;
                if (ay.Length > 2 && isNumeric(ay[2], out z))
                {
                    pt = new Point3d(x, y, z);
                }
                else
                {
                    pt = new Point3d(x, y, 0);
                }
            }
            return bAsPoint3d;
        }





        /// <summary>
        /// 删除一个图形对象
        /// </summary>
        /// <param name="eId"></param>
        public static void DeleteEntity(ObjectId eId)
        {
            // Erases a single entity inside its own transaction. If the id does not open as an
            // Entity, or erasing throws, the exception is swallowed, nothing is committed, and the
            // drawing stays unchanged.
            TransactionManager tm = AcAp.DocumentManager.MdiActiveDocument.Database.TransactionManager;
            Transaction trans = tm.StartTransaction();
            try
            {
                Entity ent = (Entity)tm.GetObject(eId, OpenMode.ForWrite);
                ent.Erase();
                trans.Commit();
                return;
            }
            catch (System.Exception)
            {

            }
            finally
            {
                // Disposing an uncommitted transaction rolls it back; after a successful commit it
                // only releases the transaction.
                trans.Dispose();
            }
            return;
        }

        /// <summary>
        /// 删除图形对象集
        /// </summary>
        /// <param name="ayIds"></param>
        public static void DeleteEntities(List<ObjectId> ayIds)
        {
            // All erasures share one transaction, so an exception on any id aborts the whole batch
            // and none of the listed entities are erased.
            TransactionManager tm = AcAp.DocumentManager.MdiActiveDocument.Database.TransactionManager;
            Transaction trans = tm.StartTransaction();
            try
            {
                int i;
                ObjectId eId;
                for (i = 0; i < ayIds.Count; i++)
                {
                    eId = ayIds[i];
                    // An id of another kind of object, or of one already erased, is passed over.
                    Entity ent = tm.GetObject(eId, OpenMode.ForWrite, true) as Entity;
                    if (ent != null && !ent.IsErased) ent.Erase();
                }
                trans.Commit();
                return;
            }
            catch (System.Exception)
            {

            }
            finally
            {
                trans.Dispose();
            }
            return;
        }




        /// <summary>
        /// 制块操作
        /// </summary>
        /// <param name="ayIds"></param>
        /// <param name="basePoint"></param>
        /// <param name="sBlockName"></param>
        /// <returns></returns>
        public static ObjectId CreateBlock(List<ObjectId> ayIds, Point3d basePoint, string sBlockName, out string sBlockNameNew)
        {
            // Copies the given entities into a new block definition with basePoint as its origin;
            // the source entities stay in the drawing. Returns the block table record id, or Null,
            // and reports the block's resulting name through sBlockNameNew.
            int i;
            ObjectIdCollection idCo = new ObjectIdCollection();
            ObjectId btrId = ObjectId.Null;
            for (i = 0; i < ayIds.Count; i++)
            {
                idCo.Add(ayIds[i]);
            }

            sBlockNameNew = "";
            // Wblock copies the listed objects into a separate database, with coordinates taken
            // relative to basePoint.
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database.Wblock(idCo, basePoint);
            if (db != null)
            {
                // Inserting the separate database under sBlockName turns its model space into a
                // block definition in the active drawing.
                btrId = AcAp.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, db, true);
                if (!btrId.IsNull)
                {
                    Transaction trans = AcAp.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction();
                    try
                    {
                        // The name is read back from the record itself, so sBlockNameNew reflects
                        // what was actually stored. It stays empty if this read fails or if no
                        // block was created.
                        BlockTableRecord btr = (BlockTableRecord)AcAp.DocumentManager.MdiActiveDocument.Database.TransactionManager.GetObject(btrId, OpenMode.ForRead);
                        sBlockNameNew = btr.Name;
                    }
                    catch (System.Exception)
                    {

                    }
                    trans.Dispose();
                }
                // The temporary Wblock database is disposed only when it was created, after its
                // contents have been copied in.
                db.Dispose();
            }
            return btrId;
        }






        /// <summary>
        /// Registers an application name in the RegApp table of the active drawing, doing nothing
        /// if the name already exists, so repeated calls are harmless. A registered name is
        /// required before extended data can be attached under it.
        /// </summary>
        public static void AddRegAppTableRecord(string regAppName)
        {
            Document doc = AcAp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            Transaction trans = doc.TransactionManager.StartTransaction();

            using (trans)
            {
                RegAppTable regAppTbl = (RegAppTable)trans.GetObject(db.RegAppTableId, OpenMode.ForRead, false);

                if (regAppTbl.Has(regAppName) == false)
                {
                    // The table is opened for read and upgraded only when a record must be added,
                    // which avoids a write lock in the common case.
                    regAppTbl.UpgradeOpen();

                    // Append a RegAppTableRecord to the RegApp table.

                    RegAppTableRecord newRegAppTblRec = new RegAppTableRecord();
                    newRegAppTblRec.Name = regAppName;
                    regAppTbl.Add(newRegAppTblRec);
                    trans.AddNewlyCreatedDBObject(newRegAppTblRec, true);
                }

                trans.Commit();
            }


        }


        /// <summary>
        /// Prints to the active document's command line; callers add their own "\n" to start a new
        /// line.
        /// </summary>
        public static void WriteMessage(string sMessage)
        {
            AcAp.DocumentManager.MdiActiveDocument.Editor.WriteMessage(sMessage);
        }
        /// <summary>
        /// 提示点
        /// </summary>
        /// <param name="objBase">为参考基点，传点坐标进来(用Point3d)</param>
        /// <param name="sPromptMessage">提示信息</param>
        /// <param name="ptResult"></param>
        /// <returns></returns>
        public static PromptStatus GetPoint(object objBase, string sPromptMessage, out Point3d ptResult)
        {
            // objBase must be a boxed Point3d to act as a rubber-band base. Any other non-null
            // object fails the unboxing cast, which is caught, and the prompt then runs without a
            // base point.
            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;
            PromptPointOptions optPoint = new PromptPointOptions(sPromptMessage);



            if (objBase != null)
            {
                try
                {
                    //如果调用时传点进来，则使用该点为参考基点
                    Point3d ptBase = (Point3d)objBase;
                    //使用传进来的点作为基点提示
                    optPoint.BasePoint = ptBase;
                    optPoint.UseBasePoint = true;
                    optPoint.UseDashedLine = true;
                }
                catch (System.Exception)
                {
                    optPoint.UseBasePoint = false;
                    optPoint.UseDashedLine = false;
                }
            }
            else
            {
                optPoint.UseBasePoint = false;
                optPoint.UseDashedLine = false;
            }
            optPoint.Message = sPromptMessage;
            // Set the event handler for PromptPointOptions event
            ed.PromptingForPoint += new PromptPointOptionsEventHandler(handle_promptPointOptions);
            // Set the event handler for PromptPointResult event
            ed.PromptedForPoint += new PromptPointResultEventHandler(handle_promptPointResult);

            // Execute the GetPoint() method
            PromptPointResult prPointResult = ed.GetPoint(optPoint);


            // Remove the event handler for PromptPointOptions event
            ed.PromptingForPoint -= new PromptPointOptionsEventHandler(handle_promptPointOptions);
            // Remove the event handler for PromptPointResult event
            ed.PromptedForPoint -= new PromptPointResultEventHandler(handle_promptPointResult);

            // Value is copied whatever the status, so callers must check for PromptStatus.OK
            // before trusting ptResult.
            ptResult = prPointResult.Value;
            return prPointResult.Status;
        }



        /// <summary>
        /// 取距离
        /// </summary>
        /// <param name="objBase"></param>
        /// <param name="sPromptMessage"></param>
        /// <param name="dDistance"></param>
        /// <returns></returns>
        public static PromptStatus GetDistance(object objBase, string sPromptMessage, out double dDistance)
        {
            // Follows the same base-point rules as GetPoint but installs no event handlers.
            // dDistance is meaningful only when the returned status is OK.
            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;

            PromptDistanceOptions optDistance = new PromptDistanceOptions(sPromptMessage);
            if (objBase != null)
            {
                try
                {
                    //如果调用时传点进来，则使用该点为参考基点
                    Point3d ptBase = (Point3d)objBase;
                    //使用传进来的点作为基点提示
                    optDistance.BasePoint = ptBase;
                    optDistance.UseBasePoint = true;
                    optDistance.UseDashedLine = true;
                }
                catch (System.Exception)
                {
                    optDistance.UseBasePoint = false;
                    optDistance.UseDashedLine = false;
                }
            }
            else
            {
                optDistance.UseBasePoint = false;
                optDistance.UseDashedLine = false;
            }
            optDistance.Message = sPromptMessage;
            PromptDoubleResult prDistance = ed.GetDistance(optDistance);
            dDistance = prDistance.Value;
            return prDistance.Status;
        }
        /// <summary>
        /// 取角度
        /// </summary>
        /// <param name="objBase"></param>
        /// <param name="sMessagePrompt"></param>
        /// <param name="dAngle"></param>
        /// <returns></returns>
        public static PromptStatus GetAngle(object objBase, string sMessagePrompt, out double dAngle)
        {
            // Follows the same base-point handling as GetPoint, and records options and results
            // through the angle handlers only while the prompt is running. dAngle is meaningful
            // only when the returned status is OK.
            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;

            PromptAngleOptions optAngle = new PromptAngleOptions(sMessagePrompt);
            if (objBase != null)
            {
                try
                {
                    //如果调用时传点进来，则使用该点为参考基点
                    Point3d ptBase = (Point3d)objBase;
                    //使用传进来的点作为基点提示
                    optAngle.BasePoint = ptBase;
                    optAngle.UseBasePoint = true;
                    optAngle.UseDashedLine = true;
                }
                catch (System.Exception)
                {
                    optAngle.UseBasePoint = false;
                    optAngle.UseDashedLine = false;
                }
            }
            else
            {
                optAngle.UseBasePoint = false;
                optAngle.UseDashedLine = false;
            }

            // Set the event handler for PromptAngleOptions event
            ed.PromptingForAngle += new PromptAngleOptionsEventHandler(handle_promptangleOptions);
            // Set the event handler for PromptDoubleResult event
            ed.PromptedForAngle += new PromptDoubleResultEventHandler(handle_promptAngleResult);

            // Execute the GetAngle() method
            PromptDoubleResult prAngle = ed.GetAngle(optAngle);

            // Remove the event handler for PromptAngleOptions event
            ed.PromptingForAngle -= new PromptAngleOptionsEventHandler(handle_promptangleOptions);
            // Remove the event handler for PromptDoubleResult event
            ed.PromptedForAngle -= new PromptDoubleResultEventHandler(handle_promptAngleResult);


            dAngle = prAngle.Value;
            return prAngle.Status;
        }

        /// <summary>
        /// 取对象
        /// </summary>
        /// <param name="sMessagePrompt"></param>
        /// <param name="idPick">如果取未OK，则为ObjectId.Null</param>
        /// <param name="ptPick"></param>
        /// <returns></returns>
        public static PromptStatus GetEntity(string sMessagePrompt, out ObjectId idPick, out Point3d ptPick)
        {
            // The out values are preset so that any non-OK status, such as a cancel or an empty
            // pick, returns Null and the origin.
            idPick = ObjectId.Null;
            ptPick = new Point3d(0, 0, 0);

            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityOptions optEntity = new PromptEntityOptions(sMessagePrompt);
            // Execute the GetEntity() method
            PromptEntityResult prEntity = ed.GetEntity(optEntity);
            if (prEntity.Status == PromptStatus.OK)
            {
                idPick = prEntity.ObjectId;
                ptPick = prEntity.PickedPoint;
            }
            return prEntity.Status;
        }

        /// <summary>
        /// Stores the options of the current entity prompt in the shared static field, overwriting
        /// any earlier value.
        /// </summary>
        private static void handle_promptEntityOptions(object sender, PromptEntityOptionsEventArgs e)
        {
            useThisEntityOption = e.Options;
        }
        private static void handle_promptEntityResult(object sender, PromptEntityResultEventArgs e)
        {
            useThisEntityResult = e.Result;
        }
        /// <summary>
        /// Called by the editor while GetPoint is prompting; it keeps the options in the shared
        /// static field.
        /// </summary>
        private static void handle_promptPointOptions(object sender, PromptPointOptionsEventArgs e)
        {
            useThisPointOption = e.Options;
        }
        /// <summary>
        /// Keeps the point result the editor reports once the prompt ends, overwriting any earlier
        /// one.
        /// </summary>
        private static void handle_promptPointResult(object sender, PromptPointResultEventArgs e)
        {
            useThisPointResult = e.Result;
        }
        /// <summary>
        /// Records the angle prompt options while GetAngle is running.
        /// </summary>
        private static void handle_promptangleOptions(object sender, PromptAngleOptionsEventArgs e)
        {
            useThisAngleOption = e.Options;
        }
        /// <summary>
        /// Records the angle result delivered at the end of GetAngle's prompt.
        /// </summary>
        private static void handle_promptAngleResult(object sender, PromptDoubleResultEventArgs e)
        {
            useThisAngleResult = e.Result;
        }

        //辅助变量,如果为0,则不改变大小
        public static List<ObjectId> CreateEntity(CGeoEntity cEnt, double dTxtHeight = 0)
        {
            // Builds one native entity per draw data item of cEnt and returns their ids in draw
            // order. Items whose type name matches none of the cases, and items whose entity could
            // not be appended (Null id), are left out, so the result can be shorter than
            // getDrawDataCount.
            List<ObjectId> cEntities = new List<ObjectId>();
            for (int i = 0; i < cEnt.getDrawDataCount(); i++)
            {
                object datobj = cEnt.getDrawData(i);
                System.Type datst = datobj.GetType();
                // Value-type data items are skipped entirely.
                if (datst.IsClass == true)
                {
                    ObjectId eId = ObjectId.Null;
                    // 2D
                    if (string.Compare(datst.Name, "CGeoEntity_DataLine", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataLine)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataArc", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataArc)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataCircle", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataCircle)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataSolid", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataSolid)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataBox", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataBox)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataText", true) == 0)
                    {
                        // Only text items receive dTxtHeight; every other kind keeps its own size.
                        eId = CreateEntity((CGeoEntity_DataText)datobj, dTxtHeight);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataDimension_Aligned", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataDimension_Aligned)datobj);
                    }
                    if (string.Compare(datst.Name, "CGeoEntity_DataDimension_Rotated", true) == 0)
                    {
                        eId = CreateEntity((CGeoEntity_DataDimension_Rotated)datobj);
                    }
                    //加入
                    if (eId != ObjectId.Null)
                    {
                        cEntities.Add(eId);
                    }
                }
            }
            return cEntities;
        }
        //绘线
        public static ObjectId CreateEntity(CGeoEntity_DataLine dat)
        {
            // Drops any Z coordinate: both ends are placed at Z = 0 and the entity takes the
            // data's color.
            Line line = new Line();
            line.StartPoint = new Point3d(dat.m_start.X, dat.m_start.Y, 0);
            line.EndPoint = new Point3d(dat.m_end.X, dat.m_end.Y, 0);
            line.Color = Color.FromColor(dat.m_Color);
            return appendEntity(line);
        }
        //绘弧
        public static ObjectId CreateEntity(CGeoEntity_DataArc dat)
        {
            // Start and end angles are passed to Arc unchanged; Arc measures them in radians,
            // counter-clockwise from the X axis.
            Arc arc = new Arc();
            arc.Center = new Point3d(dat.m_center.X, dat.m_center.Y, 0);
            arc.Radius = dat.m_radiu;
            arc.StartAngle = dat.m_startAngle;
            arc.EndAngle = dat.m_endAngle;
            return appendEntity(arc);

        }
        //绘圆
        public static ObjectId CreateEntity(CGeoEntity_DataCircle dat)
        {
            Circle cir = new Circle();
            cir.Center = new Point3d(dat.m_center.X, dat.m_center.Y, 0);
            cir.Radius = dat.m_radiu;
            return appendEntity(cir);
        }
        /// <summary>
        /// Draw data with fewer than 3 or more than 4 corners creates nothing and returns Null.
        /// </summary>
        public static ObjectId CreateEntity(CGeoEntity_DataSolid dat)
        {
            ObjectId ent = ObjectId.Null;
            if (dat.m_edg.Count >= 3 && dat.m_edg.Count <= 4)
            {
                int i;
                Solid sol = new Solid();
                for (i = 0; i < dat.m_edg.Count; i++)
                {
                    sol.SetPointAt((short)i, new Point3d(dat.m_edg[i].X, dat.m_edg[i].Y, 0));
                }
                ent = appendEntity(sol);
            }
            return ent;
        }
        public static ObjectId CreateEntity(CGeoEntity_DataBox dat)
        {
            // Builds the four corners counter-clockwise from the bottom-left one, then draws them
            // either as a filled Solid or as a closed outline.
            ObjectId ent = ObjectId.Null;
            //pt1为左下角点，再逆时针取另外3点
            Point3d[] pts = new Point3d[4];
            Point3d pt = new Point3d(dat.m_BasePoint.X, dat.m_BasePoint.Y, 0);
            Vector3d x_vt = new Vector3d(1, 0, 0);
            Vector3d y_vt = new Vector3d(0, 1, 0);
            // m_Rotate is handed to RotateBy without conversion, so it acts as radians here. The
            // text and rotated-dimension overloads, by contrast, pass their angle through Geo.Dtr
            // first.
            x_vt = x_vt.RotateBy(dat.m_Rotate, VECTOR_Z);
            y_vt = y_vt.RotateBy(dat.m_Rotate, VECTOR_Z);
            // m_Align tells which point of the box m_BasePoint marks. Example with rotation 0,
            // base (10,0), width 4, height 2 and BottomRight: pts[0] = (6,0), then the corners
            // follow as (10,0), (10,2) and (6,2).
            switch (dat.m_Align)
            {
                case System.Drawing.ContentAlignment.BottomCenter:
                    pts[0] = pt - x_vt * dat.m_Width / 2;
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    pts[0] = pt;
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    pts[0] = pt - x_vt * dat.m_Width;
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    pts[0] = pt - x_vt * dat.m_Width / 2;
                    pts[0] = pts[0] - y_vt * dat.m_Height / 2;

                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    pts[0] = pt - y_vt * dat.m_Height / 2;

                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    pts[0] = pt - x_vt * dat.m_Width;
                    pts[0] = pts[0] - y_vt * dat.m_Height / 2;

                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    pts[0] = pt - x_vt * dat.m_Width / 2;
                    pts[0] = pts[0] - y_vt * dat.m_Height;

                    break;
                case System.Drawing.ContentAlignment.TopLeft:
                    pts[0] = pt - y_vt * dat.m_Height;
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    pts[0] = pt - x_vt * dat.m_Width;
                    pts[0] = pts[0] - y_vt * dat.m_Height;

                    break;
                // Any alignment not listed is treated as centered on the base point.
                default:
                    pts[0] = pt - x_vt * dat.m_Width / 2;
                    pts[0] = pts[0] - y_vt * dat.m_Height / 2;
                    break;
            }
            pts[1] = pts[0] + x_vt * dat.m_Width;
            pts[2] = pts[1] + y_vt * dat.m_Height;
            pts[3] = pts[2] - x_vt * dat.m_Width;
            if (dat.m_Fill)
            {
                Solid sol = new Solid();
                // Solid joins its third and fourth vertices crosswise, so the corners are given in
                // the order 0,1,3,2. Feeding them in plain order would draw a bow-tie instead of a
                // rectangle.
                sol.SetPointAt(0, pts[0]);
                sol.SetPointAt(1, pts[1]);
                sol.SetPointAt(2, pts[3]);
                sol.SetPointAt(3, pts[2]);
                sol.Color = Color.FromColor(dat.m_FillColor);
                ent = appendEntity(sol);
            }
            else
            {
                // The unfilled box is a closed four-vertex lightweight polyline at elevation 0; it
                // keeps the default color.
                Polyline polyline = new Polyline(4);
                polyline.Closed = true;
                for (int i = 0; i < 4; i++)
                {
                    polyline.SetPointAt(i, new Point2d(pts[i].X, pts[i].Y));
                }
                ent = appendEntity(polyline);
            }

            return ent;
        }
        //绘文本
        public static ObjectId CreateEntity(CGeoEntity_DataText dat, double dTxtHeight = 0)
        {
            MText text2 = new MText();
            // A height equal to 0 (tested with fequ) means "keep the default": a fresh MText's own
            // TextHeight is used instead.
            if (UtilModel.myUtil.fequ(dTxtHeight, 0))
            {
                dTxtHeight = text2.TextHeight;
            }
            text2.TextHeight = dTxtHeight;
            text2.Rotation = GeometryEx.Geo.Dtr(dat.m_Rotate);
            text2.Contents = dat.m_Text;
            text2.Color = Color.FromColor(dat.m_Color);

            Point3d pt = new Point3d(dat.m_ptText.X, dat.m_ptText.Y, 0);
            Vector3d xVt = new Vector3d(1, 0, 0);
            Vector3d yVt = new Vector3d(0, 1, 0);
            // yVt is derived from the rotated xVt turned a further 90 degrees, so both offset axes
            // follow the text rotation.
            xVt = xVt.RotateBy(text2.Rotation, VECTOR_Z);
            yVt = xVt.RotateBy(Math.PI / 2, VECTOR_Z);
            AttachmentPoint align = AttachmentPoint.MiddleCenter;
            // Each alignment uses the matching MText attachment and shifts the anchor a quarter of
            // the text height inward from the given edges. Example with rotation 0, height 2.5 at
            // (0,0) and TopLeft: the location becomes (0.625,-0.625). Alignments not listed keep
            // MiddleCenter with no offset.
            switch (dat.m_Align)
            {
                case System.Drawing.ContentAlignment.TopLeft:
                    align = AttachmentPoint.TopLeft;
                    pt += xVt * dTxtHeight / 4;
                    pt -= yVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    align = AttachmentPoint.TopCenter;
                    pt -= yVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    align = AttachmentPoint.TopRight;
                    pt -= xVt * dTxtHeight / 4;
                    pt -= yVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    align = AttachmentPoint.MiddleLeft;
                    pt += xVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    align = AttachmentPoint.MiddleCenter;
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    align = AttachmentPoint.MiddleRight;
                    pt -= xVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    align = AttachmentPoint.BottomLeft;
                    pt += xVt * dTxtHeight / 4;
                    pt += yVt * dTxtHeight / 4;
                    break;
                case System.Drawing.ContentAlignment.BottomCenter:
                    align = AttachmentPoint.BottomCenter;
                    pt += yVt * dTxtHeight / 4;

                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    align = AttachmentPoint.BottomRight;
                    pt -= xVt * dTxtHeight / 4;
                    pt += yVt * dTxtHeight / 4;
                    break;
            }
            text2.Location = pt;
            text2.Attachment = align;

            return AcadTool.appendEntity(text2);

        }
        //绘标注/对齐标注
        public static ObjectId CreateEntity(CGeoEntity_DataDimension_Aligned dat)
        {
            // The dimension measures between the two points projected onto Z = 0, and its line
            // passes through m_ptPosition. Copying the drawing's Dimscale makes it match the
            // current dimension scale.
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database;
            AlignedDimension dim = new AlignedDimension();
            dim.XLine1Point = new Point3d(dat.m_ptStart.X, dat.m_ptStart.Y, 0);
            dim.XLine2Point = new Point3d(dat.m_ptEnd.X, dat.m_ptEnd.Y, 0);
            dim.DimLinePoint = new Point3d(dat.m_ptPosition.X, dat.m_ptPosition.Y, 0);
            dim.Dimscale = db.Dimscale;
            return AcadTool.appendEntity(dim);
        }
        /// <summary>
        /// Works like the aligned version, but the measured direction is fixed by m_Rotate after it
        /// passes through Geo.Dtr, rather than following the two points.
        /// </summary>
        public static ObjectId CreateEntity(CGeoEntity_DataDimension_Rotated dat)
        {
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database;
            RotatedDimension dim = new RotatedDimension();
            dim.XLine1Point = new Point3d(dat.m_ptStart.X, dat.m_ptStart.Y, 0);
            dim.XLine2Point = new Point3d(dat.m_ptEnd.X, dat.m_ptEnd.Y, 0);
            dim.DimLinePoint = new Point3d(dat.m_ptPosition.X, dat.m_ptPosition.Y, 0);
            dim.Dimscale = db.Dimscale;
            dim.Rotation = GeometryEx.Geo.Dtr(dat.m_Rotate);
            return AcadTool.appendEntity(dim);
        }

        /// <summary>
        /// result buffer type codes
        /// </summary>
        public static int RTNONE = 5000;    //appends nothing to the results buffer
        /// <summary>
        /// The values below are the numeric result-buffer type codes of the AutoCAD API. They are
        /// plain mutable statics, so any code can change them.
        /// </summary>
        public static int RTERROR = -5001;  //represents the RTSTR errors
        public static int RTREAL = 5001;    //indicates that resval.rreal contains a double-precision value
        public static int RTPOINT = 5002;   //indicates that resval.rpoint contains a 2D point, which consists of two double-precision coordinates, X and Y
        public static int RTSHORT = 5003;   //indicates that resval.rint contains a 32-bit integer value
        public static int RTANG = 5004;     //indicates that resval.rreal contains an angle; the angle is represented as a double-precision value
        public static int RTSTR = 5005;     //indicates that resval.rstring contains a null-terminated text string
        public static int RTENAME = 5006;   //indicates that resval.rlname contains an entity name (ename); the element is an array of long buffers in the CHAR data type
        public static int RTPICKS = 5007;   //indicates that resval.rlname contains a PickSet (SSET) selection set name; the element is an array of long buffers in the CHAR data type
        public static int RTORINT = 5008;   //indicates that resval.rint contains a 16-bit integer value
        public static int RT3DPOINT = 5009; //indicates that resval.rpoint contains a 3D point, which consists of three double-precision coordinates, X, Y and Z 
        public static int RTLONG = 5010;     //indicates that resval.rlong contain a 32-bit int value, equivalent to _lisp long type
        public static int RTVOID = 5014;    //appends a null result
        public static int RTLB = 5016;      //indicates that the current result is a left parenthesis
        public static int RTLE = 5017;      //indicates that the current result is a right parenthesis
        public static int RTDOTE = 5018;    //inserts a dotted pair marker
        public static int RTNIL = 5019;     //indicates that there are no more data
        public static int RTDXF0 = 5020;    //appends the a DXF type block marker
        public static int RTT = 5021;       //indicates that the following ads_data data item should be inserted unchanged in the results buffer
        public static int RTRESBUF = 5023;  //indicates that resval contains a resbuf on which the function should act
        public static int RTMODELESS = 5027; //AutoCAD Controls用RTMODELESS
        public static int RTLONG_PTR = 5030;  // Used in AutoCAD Controls
        /// <summary>
        /// prompt function return values
        /// </summary>
        public static int RTNORM = 5100;    //success or OK was entered


        /// <summary>
        /// Unit axis vectors. VECTOR_Z serves as the rotation axis for the box and text offset
        /// vectors above.
        /// </summary>
        private static Vector3d VECTOR_X = new Vector3d(1, 0, 0);
        private static Vector3d VECTOR_Y = new Vector3d(0, 1, 0);
        private static Vector3d VECTOR_Z = new Vector3d(0, 0, 1);

    }


}
