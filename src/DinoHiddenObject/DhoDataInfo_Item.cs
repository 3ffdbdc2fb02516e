/*
 * One row of the workbook's Item sheet: Table(ignore: 0) makes LoadExcelSheet skip the first row,
 * and each Column index selects the cell converted into that field.
 */
using FlexFramework.Excel;
using System;


namespace Zensator.DinoHiddenObject
{ 
    [Serializable]
    [Table(ignore: 0)]
    public class DhoDataInfo_Item : JDataInfo
    {
        [Column(0)]
        public int              Key;
        [Column(1)]
        public string           NameKR;
        [Column(2)]
        public string           NameEn;
        [Column(3)]
        public string           RealImage;
        [Column(4)]
        public float[]          Params;
        [Column(5)]
        public string           Desc;
    }
}
