using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace liaopai
{
    /// <summary>
    /// Cover template preview: the cover image (CoverTable\&lt;style&gt;.png) at scale percent of its size, beside
    /// the placeholders of the cover with their example values.
    /// </summary>
    public class CoverForm : Form
    {
        /// <summary>
        /// Example values by placeholder name ("编码__CodeNumber" …), filled by PrintSetup.SetExampleData.
        /// </summary>
        public static Hashtable ExampleData;

        private PictureBox pictureBox1;
        private ListView listView1;

        public CoverForm(string imagePath, float scale)
        {
            Image image;
            // Read through a copy, so the template file stays free while the window is open.
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(imagePath)))
            using (Bitmap bm = new Bitmap(ms))
                image = new Bitmap(bm);
            Size size = new Size((int)(image.Width * scale / 100f), (int)(image.Height * scale / 100f));

            pictureBox1 = new PictureBox();
            pictureBox1.Dock = DockStyle.Left;
            pictureBox1.Size = size;
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.Image = image;

            listView1 = new ListView();
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.Columns.Add("占位符", 170);
            listView1.Columns.Add("例子数据", 170);
            if (ExampleData != null)
            {
                ArrayList keys = new ArrayList(ExampleData.Keys);
                keys.Sort();
                foreach (object key in keys)
                    listView1.Items.Add(new ListViewItem(new string[] { key.ToString(), ExampleData[key]?.ToString() ?? "" }));
            }

            Controls.Add(listView1);
            Controls.Add(pictureBox1);
            ClientSize = new Size(size.Width + 345, size.Height);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "封面模板 - " + Path.GetFileNameWithoutExtension(imagePath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) pictureBox1.Image.Dispose();
            base.Dispose(disposing);
        }
    }
}
