using System;
using System.Collections.Generic;
using UtilModel;
using cadnet;

namespace BribeTec
{
    /// <summary>
    /// The material lookups of THCADOraQualityConfig.ini beside the plug-in: one
    /// HGGCCalulateRecord for each numbered set (OracleSetting1 with TargetTable1, and so on)
    /// that the file holds, tried in order.
    /// </summary>
    public class HGGCCalulate
    {
        public List<string> m_ayGridCellName = new List<string>();
        public List<string> m_ayGridCellValue = new List<string>();
        public int m_ActiveCellRow = -1;     // 所在行数
        public int m_ActiveCellColumn = -1;  // 所在列数

        private const string m_IniFileName = "THCADOraQualityConfig.ini";
        private string m_AppPath;
        private string m_strCLCode = "";
        private List<HGGCCalulateRecord> m_ayRecord = new List<HGGCCalulateRecord>();

        public HGGCCalulate(string sAppPath)
        {
            m_AppPath = sAppPath;
            IniFile ini = new IniFile(m_AppPath + "\\" + m_IniFileName);
            for (int i = 1; i <= 5 && ini.ValueExists(string.Format("OracleSetting{0}", i), "HostName"); ++i)
            {
                m_ayRecord.Add(new HGGCCalulateRecord(i, m_AppPath, m_IniFileName));
            }
        }

        /// <summary>
        /// True when at least one set's database answers its lookup; only those sets are kept.
        /// Otherwise sErrorMsg tells why each failed.
        /// </summary>
        public bool IsConnect(out string sErrorMsg)
        {
            sErrorMsg = "";
            List<HGGCCalulateRecord> ayConnected = new List<HGGCCalulateRecord>();
            foreach (HGGCCalulateRecord record in m_ayRecord)
            {
                string sMessage = "";
                if (record.GetIniInformation() == 0)
                {
                    record.GetDataFromDatabase(ref sMessage);
                }
                if (record.ErrorMessage.Length == 0)
                {
                    ayConnected.Add(record);
                }
                else
                {
                    sErrorMsg += record.ErrorMessage + Environment.NewLine;
                }
            }
            if (m_ayRecord.Count == 0)
            {
                sErrorMsg = "未找到" + m_AppPath + "\\" + m_IniFileName + "中的OracleSetting1";
            }
            m_ayRecord = ayConnected;
            CommandsMain.WriteLog("IsConnect:" + ayConnected.Count + " " + sErrorMsg);
            return ayConnected.Count > 0;
        }

        public void SetCLCode(string strCLCode)
        {
            m_strCLCode = strCLCode;
            foreach (HGGCCalulateRecord record in m_ayRecord)
            {
                record.SetCLCode(strCLCode);
            }
        }

        /// <summary>
        /// The DM_Gen value of the material code from the first set that has the code: RTNORM,
        /// else the last set's answer (RTNONE when no set has it, RTERROR on a failed query).
        /// </summary>
        public int GetDMGen(out string sDMGen)
        {
            int iRes = AcadTool.RTNONE;
            sDMGen = "";
            foreach (HGGCCalulateRecord record in m_ayRecord)
            {
                iRes = record.GetDMGen(m_strCLCode, out sDMGen);
                if (iRes == AcadTool.RTNORM)
                {
                    break;
                }
            }
            return iRes;
        }
    }
}
