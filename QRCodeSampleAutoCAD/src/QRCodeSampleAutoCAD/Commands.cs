/*
 * Registers two AutoCAD commands: one writes its own name to the editor, and the other shows a QR
 * dialog and draws its boolean matrix. For each set module, the drawing command appends a filled
 * square Solid and widens a running bounding box. It then passes all the new squares and the box's
 * lower-left corner to CreateBlock, deletes the loose squares, and inserts one BlockReference to
 * the new block at that corner.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

//Model
using cadnet;

//Dialog
using System.Windows.Forms;

namespace QRCodeSampleAutoCAD
{
    public class Commands
    {
        public Commands()
        {
        }

        [CommandMethod("AsdkCmd1")]
        public static void test()
        {
            AcadTool tool = new AcadTool();
            tool.currentEditor.WriteMessage("AsdkCmd1");
        }

        [CommandMethod("QRCode")]
        public static void AdskQRCode()
        {
            dlgQRCode dlg = new dlgQRCode();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Point3d ptMin = new Point3d(), ptMax = new Point3d();
                Solid solid;
                Point3d p1, p2, p3, p4;
                ObjectId objectID;
                List<ObjectId> objectIDList = new List<ObjectId>();
                int moduleSize = dlg.m_QRSize;
                bool isFirstModule = true;

                // Both loops run to m_matrix.Length, so the matrix is treated as square; it is
                // indexed [column][row].
                for (int rowCount = 0; rowCount < dlg.m_matrix.Length; rowCount++)
                {
                    for (int colCount = 0; colCount < dlg.m_matrix.Length; colCount++)
                    {
                        // if QR module is not blank assign parameters to a solid
                        if (dlg.m_matrix[colCount][rowCount])
                        {
                            double left = colCount * moduleSize;
                            // Rows step downward in Y: with moduleSize 4, row 0 gives top 4 and
                            // row 2 gives top -4. Each square then spans top to top + height.
                            double top = moduleSize - (rowCount * moduleSize);

                            double width, height;
                            width = height = moduleSize;

                            p1 = new Point3d(left, top, 0);
                            p2 = new Point3d(left + width, top, 0);
                            p3 = new Point3d(left + width, top + height, 0);
                            p4 = new Point3d(left, top + height, 0);

                            // A Solid takes its corners in zigzag order, so p4 comes before p3 to
                            // fill the square rather than draw a bow-tie.
                            solid = new Solid(p1, p2, p4, p3);
                            objectID = AcadTool.appendEntity(solid);
                            objectIDList.Add(objectID);

                            // The first set module seeds the box; if no module is set, the list
                            // stays empty and ptMin stays at the origin.
                            if (isFirstModule)
                            {
                                ptMin = new Point3d(p1.X, p1.Y, 0);
                                ptMax = new Point3d(p3.X, p3.Y, 0);
                                isFirstModule = false;
                            }
                            else
                            {
                                // p1 is each square's lower-left corner and p3 its upper-right, so
                                // only those two corners can widen the box.
                                if (p1.X < ptMin.X)
                                    ptMin = new Point3d(p1.X, ptMin.Y, 0);
                                if (p1.Y < ptMin.Y)
                                    ptMin = new Point3d(ptMin.X, p1.Y, 0);
                                if (p3.X > ptMax.X)
                                    ptMax = new Point3d(p3.X, ptMax.Y, 0);
                                if (p3.Y > ptMax.Y)
                                    ptMax = new Point3d(ptMax.X, p3.Y, 0);
                            }
                        }
                    }
                }

                ObjectId blockObjectId;
                string blockName;
                blockObjectId = AcadTool.CreateBlock(objectIDList, ptMin, "*U", out blockName);

                AcadTool tool = new AcadTool();
                tool.currentEditor.WriteMessage("Create Block " + blockName);

                AcadTool.DeleteEntities(objectIDList);

                BlockReference br = new BlockReference(ptMin, blockObjectId);

                objectID = AcadTool.appendEntity(br);
            }
        }
    }
}
