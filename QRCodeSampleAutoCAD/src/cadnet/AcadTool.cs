/*
 * Static helpers that change or read the drawing open in the active AutoCAD document: appending an
 * entity to model space, inserting a DWG file as geometry or as a named block, listing and erasing
 * model-space entities, turning entities into a block definition, and registering an application
 * name. Each helper fetches MdiActiveDocument itself and opens its own transaction or temporary
 * database, so calls share no state beyond the active drawing and need no set order. Most helpers
 * catch every exception and report failure through ObjectId.Null, -1, false, a partial list or no
 * change. An instance only captures the editor, database and transaction manager of the document
 * active when it is constructed.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using TransactionManager = Autodesk.AutoCAD.DatabaseServices.TransactionManager;

namespace cadnet
{
    public class AcadTool
    {
        public static int RTNONE = 5000;
        public static int RTREAL = 5001;
        public static int RTPOINT = 5002;
        public static int RTSHORT = 5003;
        public static int RTANG = 5004;
        public static int RTSTR = 5005;
        public static int RTENAME = 5006;
        public static int RTPICKS = 5007;
        public static int RTORINT = 5008;
        public static int RT3DPOINT = 5009;
        public static int RTLONG = 5010;
        public static int RTVOID = 5014;
        public static int RTLB = 5016;
        public static int RTLE = 5017;
        public static int RTDOTE = 5018;
        public static int RTNIL = 5019;
        public static int RTDXF0 = 5020;
        public static int RTT = 5021;
        public static int RTRESBUF = 5023;
        public static int RTMODELESS = 5027;
        public static int RTLONG_PTR = 5030;

        public static int RTNORM = 5100;

        /// <summary>
        /// These fields are set once by the constructor and keep pointing at that document even if
        /// the user later switches drawings.
        /// </summary>
        public Editor currentEditor = null;
        public Database currentDb = null;
        public TransactionManager currentTm = null;

        public AcadTool()
        {
            // If no document is active, MdiActiveDocument is null and construction throws.
            currentEditor = Application.DocumentManager.MdiActiveDocument.Editor;
            currentDb = Application.DocumentManager.MdiActiveDocument.Database;
            currentTm = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
        }

        /// <summary>
        /// Returns the id of ent once it is in model space, or ObjectId.Null if opening the tables
        /// or appending throws, because the catch leaves the initial value.
        /// </summary>
        public static ObjectId appendEntity(Entity ent)
        {
            Database dwg = Application.DocumentManager.MdiActiveDocument.Database;
            TransactionManager tm = dwg.TransactionManager;
            ObjectId returnEntityObjId = ObjectId.Null;

            using (Transaction trans = tm.StartTransaction())
            {
                try
                {
                    BlockTable bt = (BlockTable)tm.GetObject(dwg.BlockTableId, OpenMode.ForRead);
                    // Model space is opened for write because AppendEntity adds to its record
                    // list, while the block table is only read.
                    BlockTableRecord btr = (BlockTableRecord)tm.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    btr.AppendEntity(ent);
                    // The id is assigned by AppendEntity, so it is read after that call rather
                    // than before.
                    returnEntityObjId = ent.ObjectId;

                    // Registering the new entity with the transaction lets Commit write it to the
                    // database and lets an abort on dispose discard it.
                    trans.AddNewlyCreatedDBObject(ent, true);
                    trans.Commit();

                }
                catch (System.Exception)
                {
                }
            }

            return returnEntityObjId;
        }

        /// <summary>
        /// Merges the file's model space into the active drawing's model space; returns 0 on
        /// success and -1 if reading or inserting throws.
        /// </summary>
        public static long insertDwg(string sDwgFile)
        {
            long nReturn = 0;

            // The first argument skips building default drawing contents and the second creates
            // the database without an associated document, since it is only a source to copy from.
            Database dwgDatabase = new Database(false, true);
            try
            {
                // The file is read with FileShare.Read, with code-page conversion allowed and no
                // password.
                dwgDatabase.ReadDwgFile(sDwgFile, System.IO.FileShare.Read, true, null);

                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                // The editor's current UCS matrix becomes the insertion transform, so geometry
                // placed at the source's origin lands relative to the current UCS.
                Matrix3d wcsToCurrCCS = ed.CurrentUserCoordinateSystem;

                // The final true keeps the source database intact, so it can still be disposed
                // normally afterwards.
                Application.DocumentManager.MdiActiveDocument.Database.Insert(wcsToCurrCCS, dwgDatabase, true);
            }
            catch (System.Exception)
            {
                nReturn = -1;
            }

            // Runs on both the success and failure paths because the catch does not rethrow.
            dwgDatabase.Dispose();

            return nReturn;
        }

        /// <summary>
        /// Creates a block definition named sBlockName from the file's model space without placing
        /// a reference; returns the new block table record id, or ObjectId.Null if reading or
        /// inserting throws.
        /// </summary>
        public static ObjectId insertDwg(string sDwgFile, string sBlockName)
        {
            ObjectId resultId;

            Database dwgDatabase = new Database(false, true);
            try
            {
                dwgDatabase.ReadDwgFile(sDwgFile, System.IO.FileShare.Read, true, null);

                resultId = Application.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, dwgDatabase, true);
            }
            catch (System.Exception)
            {
                resultId = ObjectId.Null;
            }

            dwgDatabase.Dispose();

            return resultId;
        }

        //得到所有图元对象
        public static List<ObjectId> getAllEntities()
        {
            // Only ids are gathered; if opening the tables throws, the list is returned empty, and
            // if the loop throws midway, it holds the ids collected so far.
            List<ObjectId> ayResults = new List<ObjectId>();
            //得到数据库句柄
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //得到事务句柄
            TransactionManager tm = db.TransactionManager;

            //获取块表句柄
            ObjectId ObjBlock = db.BlockTableId;

            //开启事务
            using (Transaction trans = tm.StartTransaction())
            {
                //使用得到模型空间
                try
                {
                    //获取块记录表
                    BlockTable blockTable = (BlockTable)tm.GetObject(ObjBlock, OpenMode.ForRead, true);

                    //以块表记录方式打开，获取默认模型空间块表记录
                    BlockTableRecord blockTableRecord = (BlockTableRecord)tm.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead);

                    //获取模型空间提供访问图纸集中块表记录的枚举 
                    foreach (ObjectId objId in blockTableRecord)
                    {
                        //遍历指件id并添加到返回数组
                        ayResults.Add(objId);
                    }
                }
                catch (System.Exception)
                {
                }
            }

            // The transaction is never committed, which changes nothing here because every object
            // was opened only for read.
            return ayResults;
        }

        public static bool isNumeric(string sInput, out double dResult)
        {
            dResult = 0;
            bool bResult = false;

            try
            {
                dResult = Convert.ToDouble(sInput);

                bResult = true;
            }
            catch (System.Exception)
            {
            }

            return bResult;
        }

        //删除图元对象
        public static void DeleteEntity(ObjectId eId)
        {
            //得到数据库句柄
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //得到事务句柄
            TransactionManager tm = db.TransactionManager;

            //开启事务
            using (Transaction trans = tm.StartTransaction())
            {
                //开始删除
                try
                {
                    //获取实体对象
                    Entity entity = (Entity)tm.GetObject(eId, OpenMode.ForWrite);

                    //直接删除对象
                    entity.Erase();

                    //提交事务
                    trans.Commit();
                }
                catch (System.Exception)
                {
                }
            }
        }

        //通过数组删除图元对象
        public static void DeleteEntities(List<ObjectId> ayIds)
        {
            //得到数据库句柄
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //得到事务句柄
            TransactionManager tm = db.TransactionManager;

            //开启事务
            using (Transaction trans = tm.StartTransaction())
            {
                //开始删除
                try
                {
                    // All erasures share one transaction, so if any id cannot be opened as an
                    // Entity, the catch skips Commit and every erase in the list is rolled back; a
                    // null list is caught the same way.
                    for (int i = 0; i < ayIds.Count; i++)
                    {
                        ObjectId eId = ayIds[i];

                        //获取实体对象
                        Entity entity = (Entity)tm.GetObject(eId, OpenMode.ForWrite);

                        //直接删除对象
                        entity.Erase();
                    }

                    //提交事务
                    trans.Commit();
                }
                catch (System.Exception)
                {
                }
            }
        }

        //由实体对象生成块文件
        //参数说明:
        //      ayIds: 源实体的集合
        //      basePoint:新块的插入点
        //      sBlockName:新块的名称，当名称存在时，可进行后续处理，以保证此名称唯一
        //      sBlockNameNew:如果sBlockName存在，则使用此参数返回系统自动生成的块名
        public static ObjectId CreateBlock(List<ObjectId> ayIds, Point3d basePoint, string sBlockName,out string sBlockNameNew)
        {
            //新块的集合
            ObjectIdCollection idsToWblock = new ObjectIdCollection();

            //返回的新块的ObjectId
            ObjectId newBlockObjId = ObjectId.Null;

            //遍历源实体对象，添加到新块的集合中
            for (int i = 0; i < ayIds.Count; i++)
            {
                // This loop is outside any try block, so a null ayIds throws to the caller.
                idsToWblock.Add(ayIds[i]);
            }

            //初始化返回的模块名
            sBlockNameNew = "";

            //得到新块的database对象
            Database tempDb = Application.DocumentManager.MdiActiveDocument.Database.Wblock(idsToWblock, basePoint);

            // Wblock has copied the listed entities into a separate database whose origin is
            // basePoint, which Insert then turns into the block definition.
            if (tempDb != null)
            {
                //插入database对象到当前图纸
                newBlockObjId = Application.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, tempDb, true);

                // sBlockNameNew is read back only for a non-null id; on failure it stays the empty
                // string set above.
                if (!newBlockObjId.IsNull)
                {
                    //得到系统自动生成的新块的名称
                    Transaction trans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction();
                    // The transaction only reads the new record's name, so it is disposed without
                    // Commit.
                    try
                    {
                        BlockTableRecord btr = (BlockTableRecord)Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.GetObject(newBlockObjId, OpenMode.ForRead);
                        sBlockNameNew = btr.Name;
                    }
                    catch (System.Exception)
                    {

                    }
                    // Disposed explicitly instead of with using; reached on both paths since the
                    // catch does not rethrow.
                    trans.Dispose();
                }
                // tempDb is disposed only after Insert has copied from it.
                tempDb.Dispose();
            }  

            //返回新块的Objectid
            return newBlockObjId;
        }

        //在RegAPP表中添加记录
        public static void AddRegAppTableRecord(string regAppName)
        {
            // Unlike the other helpers there is no catch here, so any exception propagates to the
            // caller.
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = acDoc.Editor;

            Database acCurDb = acDoc.Database;

            // 启动事务
            using (Transaction acTrans = acDoc.TransactionManager.StartTransaction())
            {
                // 检索RegAPP表进行读取
                RegAppTable acRegAppTable = (RegAppTable)acTrans.GetObject(acCurDb.RegAppTableId, OpenMode.ForRead, false);

                // An existing name is left as is, so calling this repeatedly with the same name
                // adds only one record.
                if (acRegAppTable.Has(regAppName) == false)
                {
                    // The table is upgraded from read to write only when a record actually has to
                    // be added.
                    acRegAppTable.UpgradeOpen();

                    RegAppTableRecord acRegAppTblRec = new RegAppTableRecord();
                    acRegAppTblRec.Name = regAppName;

                    acRegAppTable.Add(acRegAppTblRec);

                    // The new record must be registered with the transaction so that Commit
                    // persists it.
                    acTrans.AddNewlyCreatedDBObject(acRegAppTblRec, true);
                }

                // 保存新的对象到数据库, 关闭数据库, 退出
                acTrans.Commit();
            }
        }
    }
}
