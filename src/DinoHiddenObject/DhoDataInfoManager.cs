/*
 * Game-specific data table manager that keeps item rows in a dictionary keyed by Key. LoadAll
 * creates or reuses the singleton and clears it. It re-imports the Excel workbook into a binary
 * cache only when the cache file is missing. It then fills the tables from the bytes of the given
 * TextAsset. Excel rows arrive through ImportExcelDatas, cached data replaces the dictionary
 * through CloneDataInfos, and OnLoad finishes each item.
 */
namespace Zensator.DinoHiddenObject
{
    using System.Collections.Generic;
    using FlexFramework.Excel;
    using UnityEngine;
    using System;

    [Serializable]
    public class DhoDataInfoManager : JDataInfoManager
    {
        /// <summary>
        /// Null until LoadAll has run, or when the singleton is some other manager type, so
        /// ItemDatas and FindItem depend on LoadAll running first.
        /// </summary>
        public static DhoDataInfoManager Instance
        {
            get { return _instance as DhoDataInfoManager; }
        }

        static public Dictionary<int, DhoDataInfo_Item>         ItemDatas { get { return Instance._itemData; } }


        private Dictionary<int, DhoDataInfo_Item> _itemData = new Dictionary<int, DhoDataInfo_Item>();


        protected DhoDataInfoManager() : base()
        {
        }

        /// <summary>
        /// The base Clear reflects over public fields only, so the private item dictionary has to
        /// be cleared here.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _itemData.Clear();
        }

        /// <summary>
        /// Logs and returns null when the key is absent.
        /// </summary>
        static public DhoDataInfo_Item FindItem(int itemKey)
        {
            DhoDataInfo_Item info;
            if (ItemDatas.TryGetValue(itemKey, out info) == false)
            {
                Debug.Log($"DhoDataInfoManager::FindItem - [ItemKey: {itemKey}] is not Valid !!");
            }
            return info;
        }


        static public void LoadAll(TextAsset jsonText)
        {
            bool bImport = false;
            bool bBinaryWriter = true;      // true=Binary.json, false=plain json file...

            string filename = System.IO.Path.Combine(Application.dataPath, "Data/00. DataInfo/DataTable.txt");

            if (JDataInfoManager._instance == null)
            {
                JDataInfoManager._instance = new DhoDataInfoManager();
            }
            JDataInfoManager._instance.Clear();

            // The workbook is re-imported only when DataTable.txt does not exist yet; with the
            // cache present, LoadExcelDataInfos returns false and nothing is written.
            bool bForceImportExcel = System.IO.File.Exists(filename) == false;

            //  엑셀에서 읽어들인 경우 바이너리 파일 다시 만들어 줍니다.
            bImport |= JDataInfoManager._instance.LoadExcelDataInfos(System.IO.Path.Combine(Application.dataPath, "Data/00. DataInfo/DataTable.xlsx"), bForceImportExcel);

            if (bImport)
            {
                if (bBinaryWriter)
                    JDataInfoManager._instance.WriteAllBinaryDataInfos(filename);
                else
                    JDataInfoManager._instance.WriteAllJsonFile(filename);
            }
            
            //  캐쉬로부터 정보를 읽어들인다...
            if (bBinaryWriter)
                JDataInfoManager._instance.ReadAllBinaryDataInfos(jsonText.bytes);
            else
                JDataInfoManager._instance.ReadAllJsonText(jsonText.text);
        }


        public override void ImportExcelDatas(WorkBook workBook)
        {
            Action<DhoDataInfo_Item> item = (di) => 
            {
                DhoDataInfo_Item findItem;
                // On a duplicate key the first row is kept and the later one is only logged.
                if (_itemData.TryGetValue(di.Key, out findItem) == false)
                {
                    _itemData.Add(di.Key, di);
                }
                else
                {
                    Debug.LogError($"DhoDataInfoManager::ImportExcelDatas - [ItemKey: {di.Key} | ItemName: {di.NameKR}] !!");
                }
            };
            LoadExcelSheet<DhoDataInfo_Item>(workBook, "Item").ForEach(item);
        }

        public override void OnLoad()
        {
            foreach (var item in _itemData)
            {
                item.Value.OnDeserialized();
            }
        }

        public override void CloneDataInfos(JDataInfoManager src)
        {
            // The cast throws if src is another manager type; the dictionary is shared by
            // reference rather than copied, so OnLoad's work on the source's items reaches this
            // instance too.
            var other = (DhoDataInfoManager)src;
            _itemData          = other._itemData;
        }
    }
}
