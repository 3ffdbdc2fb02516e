/*
 * Base for game data tables held in one static instance. Data arrives from an Excel workbook
 * through ImportExcelDatas, which subclasses fill using LoadExcelSheet, or from a binary or JSON
 * cache produced by the Write methods. Each Read method deserializes a fresh object and adopts it
 * as the singleton when none exists. Otherwise it copies the object in through CloneDataInfos. It
 * then calls OnLoad on the deserialized object.
 */
namespace Zensator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using UnityEngine;
    using UnityEngine.Networking;
    using FlexFramework.Excel;


    /// <summary>
    /// 모든 데이터 정보에 대한 상위 모둘 정의
    /// </summary>
    [Serializable]
    public class JDataInfoManager
    {
        // 모든 데이터 정보에 대한 상위 정의
        protected static JDataInfoManager _instance;
        public static JDataInfoManager Instance { get { return _instance; } }


        /// <summary>
        /// Any new instance becomes the singleton, so constructing a subclass replaces whichever
        /// instance was current.
        /// </summary>
        public JDataInfoManager()
        {
            _instance = this;
        }

        /// <summary>
        /// GetFields without flags returns only public fields, so private tables must be cleared by
        /// overrides; each public dictionary or list field must be non-null, or the cast-and-Clear
        /// throws.
        /// </summary>
        public virtual void Clear()
        {
            //  Initialize all dictionarys and lists...
            foreach (FieldInfo fieldInfo in this.GetType().GetFields())
            {
                if (typeof(IDictionary).IsAssignableFrom(fieldInfo.FieldType))
                    ((IDictionary)fieldInfo.GetValue(this)).Clear();

                if (typeof(IList).IsAssignableFrom(fieldInfo.FieldType))
                    ((IList)fieldInfo.GetValue(this)).Clear();
            }
        }


        public void WriteAllBinaryDataInfos(string filename)
        {
            JUtil.SerializeBinary(filename, this);

            JLogger.Write("[DataInfoManager] WriteAllBinaryDataInfos:" + filename);
        }

        /// <summary>
        /// With an existing singleton, data enters only through CloneDataInfos, so a subclass whose
        /// hook copies nothing keeps its old contents.
        /// </summary>
        public void ReadAllBinaryDataInfos(string filename)
        {
            JDataInfoManager di = JUtil.DeserializeBinary<JDataInfoManager>(filename);
            if (_instance == null)
            {
                _instance = di;
            }
            else
            {
                _instance.CloneDataInfos(di);
            }

            // OnLoad runs on the deserialized object, not necessarily the singleton; its effects
            // reach the singleton only when CloneDataInfos shares the same objects.
            di.OnLoad();
            JLogger.ColorWrite(eLogColor.CYAN, "[DataInfoManager] ReadAllBinaryDataInfos:" + filename);
        }

        /// <summary>
        /// Same flow as the file overload, but reads bytes already in memory, such as a
        /// TextAsset's.
        /// </summary>
        public void ReadAllBinaryDataInfos(byte[] data)
        {
            JDataInfoManager di = JUtil.DeserializeBinary<JDataInfoManager>(data);
            if (_instance == null)
            {
                _instance = di;
            }
            else
            {
                _instance.CloneDataInfos(di);
            }

            di.OnLoad();
            JLogger.ColorWrite(eLogColor.CYAN, $"[DataInfoManager] ReadAllBinaryDataInfos:");
        }

        public void WriteAllJsonFile(string filename)
        {
            JUtil.WriteAllText(filename, JUtil.ToJson(this));

            JLogger.Write("[DataInfoManager] WriteAllJsonDataInfos:" + filename);
        }

        public void ReadAllJsonText(string json)
        {
            // Deserializing runs the constructor, which would make the new object the singleton.
            JDataInfoManager instance = _instance;
            JDataInfoManager di = JUtil.FromJson<JDataInfoManager>(json);
            _instance = instance;
            if (_instance == null)
            {
                _instance = di;
            }
            else
            {
                _instance.CloneDataInfos(di);
            }

            di.OnLoad();
            JLogger.ColorWrite(eLogColor.CYAN, "[DataInfoManager] ReadAllJsonDataInfos:");
        }

        //  엑셀파일 파싱 후 메모리로 읽어들인다.
        public bool LoadExcelDataInfos(string excelFilename, bool forceImportExcel)
        {
            // Returns false without reading anything unless the import is forced and the workbook
            // exists.
            if (forceImportExcel == false || System.IO.File.Exists(excelFilename) == false)
                return false;

            ImportExcelDatas(LoadExcel(excelFilename));
            return true;
        }

        /// <summary>
        /// Fetches the file through UnityWebRequest and builds the workbook from the downloaded
        /// bytes; the request is disposed when the using block ends.
        /// </summary>
        public static async Task<WorkBook> LoadExcelAsync(string fullExcelPath)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(fullExcelPath))
            {
                await www.SendWebRequest();
                return new WorkBook(www.downloadHandler.data);
            }
        }

        public static WorkBook LoadExcel(string fullExcelPath)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(fullExcelPath))
            {
                JUtil.WaitSync(www.SendWebRequest());
                return new WorkBook(www.downloadHandler.data);
            }
        }

        //  엑셀파일 파싱...
        public static IEnumerable<T> LoadExcelSheet<T>(WorkBook workBook, string sheetName)
            where T : JDataInfo, new()
        {
            // Rows are produced lazily, only as the caller enumerates the result.
            WorkSheet sheet = workBook[sheetName];

            // rowIndex counts every sheet row, ignored ones included, and is matched against the
            // Table attribute's Ignore list; rowCount counts only the rows yielded.
            int rowIndex = 0;   // 제외 컬럼 처리를 위한 로우 인덱스...
            int rowCount = 0;   // 로우 수...

            foreach (Row row in sheet.Rows)
            {
                T userDataType = new T();

                // userDataType에 해당 도메인의 Attribute가 존재하는지 확인한다.
                TableAttribute tableAttribute = userDataType.GetType().GetCustomAttributes(true).OfType<TableAttribute>().FirstOrDefault();
                // With Table(ignore: 0), row 0 is skipped and rows from 1 onward become objects.
                if (tableAttribute != null)
                {
                    // 지정한 로우는 무시...
                    if (tableAttribute.Ignore.Contains(rowIndex++)) continue;
                }

                JReflection.FindAllFields(userDataType).ForEach(f =>
                {
                    Type t = f.FieldType;
                    ColumnAttribute columnAttribute = f.GetCustomAttributes(true).OfType<ColumnAttribute>().FirstOrDefault();
                    // Fields without a Column attribute keep their defaults.
                    if (columnAttribute == null) return;

                    try
                    {
                        var val = userDataType.AutoConvert(t, row[columnAttribute.Column].Text);
                        // A null conversion leaves the field at its default; a conversion error is
                        // logged, and only that cell is skipped.
                        if (val != null)
                        {
                            f.SetValue(userDataType, val);
                        }
                    }
                    catch (Exception e)
                    {
                        JLogger.ColorWrite(eLogColor.BLUE, "[Exception]Load [{0}]-{1}", sheetName, e.Message);
                    }
                });

                // The first row that fails IsValid ends the whole sheet, and later rows are never
                // read. For example, a header, three data rows, an invalid row and then two more
                // rows yield three items and log 3Rows.
                if (userDataType.IsValid == false)
                {
                    JLogger.ColorWrite(eLogColor.BLUE, "[Excel]Load [{0}]-{1}Rows", sheetName, rowCount);
                    yield break;
                }
                rowCount++;
                yield return userDataType;
            }
            JLogger.ColorWrite(eLogColor.BLUE, "[Excel]Load [{0}]-{1}Rows", sheetName, rowCount);
        }


        


        /// <summary>
        /// Subclass hook; LoadExcelDataInfos calls it with the loaded workbook.
        /// </summary>
        public virtual void ImportExcelDatas(WorkBook workBook)
        {
        }


        public virtual void OnLoad()
        {
        }

        /// <summary>
        /// Hook that moves data from a freshly deserialized instance into the live singleton; the
        /// base copies nothing.
        /// </summary>
        public virtual void CloneDataInfos(JDataInfoManager src)
        {
		}
    }
}
