/*
 * Keeps one component table's header texts, flags, settings and row data in a versioned binary
 * file, and moves rows between that file and a DataGridView. Save can first pull rows and the
 * current Table.setup settings from a grid. It then writes a version byte, fourteen texts, two
 * bools, three ints and the row block. Read takes back exactly that sequence in the same order, so
 * a field added to one must be added to the other at the same position. Rows pass through
 * GridToTable and TableToGrid on the grid side, and through WriteTable and ReadTable on the stream
 * side.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Grand;

namespace Etable
{
    /// <summary>
    /// 构件单元：one component table, its header fields and its rows (dt), stored with FStream.
    /// </summary>
    public class E_Table
    {
        /// <summary>
        /// Underscore-separated path below DgvGJ.dgvPath; OwnFile turns each '_' into a folder
        /// level.
        /// </summary>
        public string FileTree = "";
        /// <summary>构件名称; a leading '^' marks a sample/temporary table</summary>
        public string UniqueID = "";
        public string TableOrderID = "";
        public string ProjectName = "";
        public string Remind = "";
        public string SameCount = "";
        public string PrintCount = "";
        public string ComponentClassify = "";
        /// <summary>混凝土等级</summary>
        public string ConcreteStrength = "";
        /// <summary>钢筋等级</summary>
        public string SteelLevel = "";
        public string CoverStyle = "";
        public string Version = "";
        public bool Locks = false;
        public int FirstRow = 0;
        // The settings the rows were computed with; DgvGJ.Open compares them with Table.setup.
        public string LengthUnit = Table.setup.LengthUnit;
        /// <summary>
        /// Like the other settings fields, this starts from Table.setup when the object is
        /// constructed, so a table never read or saved carries the settings of that moment.
        /// </summary>
        public int XLCD_Round = Table.setup.XLCD_Round1;
        public int JTCD_Round = Table.setup.JTCD_Round;
        public bool ElongationSubtract = Table.setup.ElongationSubtract;
        /// <summary>
        /// Stays empty until Save with a grid copies Table.setup.WeightStr, or Read restores it
        /// from the file.
        /// </summary>
        public string WeightTable = "";
        /// <summary>行数据; cells are strings, byte[] or DBNull</summary>
        public DataTable dt = null;

        /// <summary>
        /// File version 11: text is written as UTF-8.
        /// </summary>
        const byte version = 11;

        /// <summary>
        /// 保存. path "" is the table's own unit file; with a grid as owner the rows are taken
        /// from the grid (and become dt), and the current settings are recorded with them.
        /// </summary>
        public static void Save(string path, E_Table table, object owner, string option)
        {
            // A nonempty path is used as given.
            if (path == "") path = table.OwnFile();
            if (owner is DataGridView grid)
            {
                // Replaces any existing dt, so rows that are not in the grid are dropped. FirstRow
                // keeps its old value when the grid reports index -1, meaning no scrolling row is
                // shown.
                table.dt = GridToTable(grid);
                if (grid.FirstDisplayedScrollingRowIndex >= 0) table.FirstRow = grid.FirstDisplayedScrollingRowIndex;
                table.LengthUnit = Table.setup.LengthUnit;
                table.XLCD_Round = Table.setup.XLCD_Round1;
                table.JTCD_Round = Table.setup.JTCD_Round;
                table.ElongationSubtract = Table.setup.ElongationSubtract;
                table.WeightTable = Table.setup.WeightStr;
            }
            FStream fs = new FStream();
            // Read rejects any file whose first byte differs from this value.
            fs.WriteByte(version);
            // This order is the file layout. Read takes the texts back in exactly this sequence.
            foreach (string s in new string[] { table.FileTree, table.UniqueID, table.TableOrderID, table.ProjectName,
                table.Remind, table.SameCount, table.PrintCount, table.ComponentClassify, table.ConcreteStrength,
                table.SteelLevel, table.CoverStyle, table.Version, table.LengthUnit, table.WeightTable })
                fs.WriteText(s, Encoding.UTF8);
            fs.WriteBool(table.Locks);
            fs.WriteBool(table.ElongationSubtract);
            fs.WriteInt32(table.FirstRow);
            fs.WriteInt32(table.XLCD_Round);
            fs.WriteInt32(table.JTCD_Round);
            // A null dt is written as a single false flag and read back as null.
            WriteTable(fs, table.dt);
            // Backslashes become the platform separator for the folder check. A bare file name
            // gives dir "", and then no folder is created.
            string dir = Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar));
            if (dir != "" && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, fs.ToArray());
        }

        /// <summary>
        /// The table's own unit file under the structure root.
        /// </summary>
        public string OwnFile()
        {
            // Example: FileTree "A_B_C" gives dgvPath + "A\B\C.UNIDATA".
            return DgvGJ.dgvPath + FileTree.Replace("_", "\\") + ".UNIDATA";
        }

        /// <summary>
        /// 读取. A missing or unreadable file gives an empty table with dt null; a read error is
        /// shown under errorCaption unless it is "". With a grid as owner its rows are filled
        /// from dt, by column name.
        /// </summary>
        public static E_Table Read(string path, string errorCaption, object owner)
        {
            E_Table table = new E_Table();
            // A missing file is not an error: there is no message, and the table has its defaults
            // and dt null.
            if (!File.Exists(path)) return table;
            try
            {
                FStream fs = new FStream(File.ReadAllBytes(path));
                int ver = fs.ReadByte();
                // Throwing here sends control to the catch, so a file of another version is
                // reported instead of being misread.
                if (ver != version) throw new InvalidDataException("文件版本不对: " + ver);
                table.FileTree = fs.ReadText(Encoding.UTF8);
                table.UniqueID = fs.ReadText(Encoding.UTF8);
                table.TableOrderID = fs.ReadText(Encoding.UTF8);
                table.ProjectName = fs.ReadText(Encoding.UTF8);
                table.Remind = fs.ReadText(Encoding.UTF8);
                table.SameCount = fs.ReadText(Encoding.UTF8);
                table.PrintCount = fs.ReadText(Encoding.UTF8);
                table.ComponentClassify = fs.ReadText(Encoding.UTF8);
                table.ConcreteStrength = fs.ReadText(Encoding.UTF8);
                table.SteelLevel = fs.ReadText(Encoding.UTF8);
                table.CoverStyle = fs.ReadText(Encoding.UTF8);
                table.Version = fs.ReadText(Encoding.UTF8);
                table.LengthUnit = fs.ReadText(Encoding.UTF8);
                table.WeightTable = fs.ReadText(Encoding.UTF8);
                table.Locks = fs.ReadBool();
                table.ElongationSubtract = fs.ReadBool();
                table.FirstRow = fs.ReadInt32();
                table.XLCD_Round = fs.ReadInt32();
                table.JTCD_Round = fs.ReadInt32();
                table.dt = ReadTable(fs);
                // Rows are appended after whatever rows the grid already holds.
                if (owner is DataGridView grid && table.dt != null) TableToGrid(table.dt, grid);
            }
            catch (Exception ex)
            {
                if (errorCaption != "") MessageBox.Show(path + "\n" + ex.Message, errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // A fresh table is returned, so header fields read before the failure are
                // discarded.
                return new E_Table();
            }
            return table;
        }

        /// <summary>
        /// Text in the older layout, the same as the shapes' legacy text.
        /// </summary>
        public static string ReadText(FStream fs)
        {
            // Delegates to the shared legacy reader. Read itself uses the UTF-8 layout and does
            // not call this.
            return GeometryHelper.Tools.ReadLegacyText(fs);
        }

        static DataTable GridToTable(DataGridView grid)
        {
            DataTable dt = new DataTable();
            // Every column is typed object, so WriteTable records System.Object for each column,
            // and cells keep their grid runtime types until they are written.
            foreach (DataGridViewColumn c in grid.Columns) dt.Columns.Add(c.Name, typeof(object));
            foreach (DataGridViewRow r in grid.Rows)
            {
                // The grid's placeholder new row is skipped, and empty cells become DBNull.
                if (r.IsNewRow) continue;
                DataRow dr = dt.NewRow();
                for (int i = 0; i < grid.ColumnCount; i++) dr[i] = r.Cells[i].Value ?? DBNull.Value;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        static void TableToGrid(DataTable dt, DataGridView grid)
        {
            if (dt.Rows.Count == 0) return;
            // Rows.Add(n) returns the index of the last added row. With 3 rows present and 5
            // added, it returns 7, so first is 7 - 5 + 1 = 3.
            int first = grid.Rows.Add(dt.Rows.Count) - dt.Rows.Count + 1;
            foreach (DataColumn c in dt.Columns)
            {
                // Columns are matched by name. Table columns that are absent from the grid are
                // ignored, and grid columns that are absent from the table stay empty.
                if (!grid.Columns.Contains(c.ColumnName)) continue;
                int col = grid.Columns[c.ColumnName].Index;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    object v = dt.Rows[i][c];
                    // DBNull is turned back into null, the reverse of GridToTable.
                    grid[col, first + i].Value = v == DBNull.Value ? null : v;
                }
            }
        }

        // Cell tags: 0 = null/DBNull, 1 = text, 2 = bytes (Base64 text).
        static void WriteTable(FStream fs, DataTable dt)
        {
            fs.WriteBool(dt != null);
            if (dt == null) return;
            fs.WriteInt32(dt.Columns.Count);
            foreach (DataColumn c in dt.Columns)
            {
                fs.WriteText(c.ColumnName, Encoding.UTF8);
                fs.WriteText(c.DataType.FullName, Encoding.UTF8);
            }
            fs.WriteInt32(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                foreach (object v in dr.ItemArray)
                {
                    // Each cell writes one tag byte, followed by its text unless the tag is 0.
                    if (v == null || v == DBNull.Value) fs.WriteByte(0);
                    else if (v is byte[] b)
                    {
                        fs.WriteByte(2);
                        // Base64 output is pure ASCII, so the ASCII encoding loses nothing.
                        fs.WriteText(Convert.ToBase64String(b), Encoding.ASCII);
                    }
                    else
                    {
                        fs.WriteByte(1);
                        // Invariant culture makes 1.5 always become "1.5" whatever the locale.
                        // ReadTable returns it as a string, not a number.
                        fs.WriteText(Convert.ToString(v, CultureInfo.InvariantCulture), Encoding.UTF8);
                    }
                }
            }
        }

        static DataTable ReadTable(FStream fs)
        {
            // A false flag mirrors a null dt written by WriteTable.
            if (!fs.ReadBool()) return null;
            DataTable dt = new DataTable();
            int columns = fs.ReadInt32();
            for (int i = 0; i < columns; i++)
            {
                string name = fs.ReadText(Encoding.UTF8);
                // An unknown type name falls back to object instead of failing.
                Type type = Type.GetType(fs.ReadText(Encoding.UTF8)) ?? typeof(object);
                dt.Columns.Add(name, type);
            }
            int rows = fs.ReadInt32();
            for (int r = 0; r < rows; r++)
            {
                DataRow dr = dt.NewRow();
                for (int i = 0; i < columns; i++)
                {
                    // Tag 0 assigns nothing, which leaves the new row's default value. The loop
                    // reads exactly one tag per column, matching WriteTable's one tag per
                    // ItemArray entry.
                    int tag = fs.ReadByte();
                    if (tag == 1) dr[i] = fs.ReadText(Encoding.UTF8);
                    else if (tag == 2) dr[i] = Convert.FromBase64String(fs.ReadText(Encoding.ASCII));
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
