using System.Data;
using System.Drawing;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>
        /// 默认列: 0 图号 (rows with one are numbered), 1 编号, 2 下料长度, 3 行属性 (RowProp blob),
        /// 4 规格, 5 根数.
        /// </summary>
        public static string[] DefaultColumns = { Form_zh.zh["切号"], "Buzzhu", "Length", "修饰", Form_zh.zh["配点"], Form_zh.zh["根数"] };

        /// <summary>根数 text that marks connected pieces (SimpleCompute 角钢拆分)</summary>
        public static string k_sszl = "连";

        /// <summary>有未保存的修改</summary>
        public bool isSave = false;

        /// <summary>显示范围 of the column header that checkBox1 sits on</summary>
        Rectangle selRange;

        /// <summary>行、左、上 of the cell the overlay editor tex belongs to</summary>
        int editRow = -1;
        int editLeft;
        int editTop;

        /// <summary>
        /// 构件表的数据结构: one object column per entry of columnProps, in grid order (enum 列名), so
        /// that E_Table.dt and the rows of the grid match column for column.
        /// </summary>
        public static DataTable CreateDataTable()
        {
            DataTable dt = new DataTable();
            foreach (ColumnProp p in columnProps) dt.Columns.Add(p.Name, typeof(object));
            return dt;
        }
    }
}
