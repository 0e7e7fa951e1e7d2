/*
 * Country picker with continent tabs: a row of continent labels, an underline strip under them,
 * and a grid of country names for the chosen continent. Clicking a continent rebuilds the tabs and
 * underlines and reloads the grid. Clicking a country stores its code in CountryCode, redraws the
 * grid to highlight it, and raises the control's own Click so a host can read the choice. Hovers
 * on children are forwarded as the control's MouseHover.
 */
using ixvatro.component;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class CountryControl : UserControl
    {
        /// <summary>
        /// Loaded once and shared by all instances; filtered by ContinentId each time the grid is
        /// drawn.
        /// </summary>
        private static List<Country> countryList = ixvatro.component.CountryHelper.GetCountryList();

        public string CountryCode { get; set; }

        //当前所属大洲
        private int _contentId { get; set; }

        public CountryControl()
        {
            InitializeComponent();
            // Default code before the user picks; IntCuntry(0) then shows continent index 0.
            CountryCode = "86";
            IntCuntry(0);
        }


        /// <summary>
        /// Underline labels created here carry int Tags and are disposed before rebuilding. The
        /// designer's separator line has the string Tag "100", so it survives.
        /// </summary>
        public void IntCuntry(int contentId)
        {
            panContnent.Controls.Clear();
            for (int j = panel2.Controls.Count - 1; j >= 0; j--)
            {
                if (panel2.Controls[j].Tag is int)
                {
                    panel2.Controls[j].Dispose();
                }
            }
            // Tabs start at x 36 and underlines at x 20, both stepping 60 per continent;
            // underlines sit at y 3 in panel2. For example, continent index 2 gets its tab at x
            // 156 and its underline at x 140.
            int contentwith = 36;
            int listwith = 20;
            int left = 3;

            List<Country> contentList = ixvatro.component.CountryHelper.GetContinentList();
            for (int i = 0; i < contentList.Count; i++)
            {
                Label laCententName = new Label();
                Label lalistwith = new Label();

                // The list index i serves as the continent id, and the selected one is drawn blue
                // in both rows.
                if (i == contentId)
                {
                    laCententName.ForeColor = Color.FromArgb(0, 150, 253);
                    lalistwith.BackColor = Color.FromArgb(0, 150, 253);
                }
                else
                {
                    laCententName.ForeColor = Color.FromArgb(153, 153, 153);
                    lalistwith.BackColor = Color.FromArgb(221, 221, 221);
                }
                laCententName.Location = new Point(contentwith, 15);
                laCententName.Text = contentList[i].CountryName;
                laCententName.Tag = i;
                laCententName.Cursor = Cursors.Hand;
                laCententName.Click += new EventHandler(Contnent_Click);
                laCententName.MouseHover += new EventHandler(CountryControl_MouseHover);
                laCententName.Size = new Size(60, 20);
                panContnent.Controls.Add(laCententName);
                contentwith += 60;

                lalistwith.AutoSize = false;
                lalistwith.Size = new Size(60, 1);
                lalistwith.Location = new Point(listwith, left);
                lalistwith.Tag = i;
                lalistwith.BringToFront();
                panel2.Controls.Add(lalistwith);
                listwith += 60;

            }

            LoadCountryListByContentId(contentId);
        }

        private void Contnent_Click(object sender, EventArgs e)
        {
            Label laCententName = (Label)sender;
            // Stored so that La_Click can redraw the same continent after a country is picked.
            _contentId = Convert.ToInt32(laCententName.Tag);
            IntCuntry(_contentId);
            UpLine(_contentId);
        }

        //大洲切换上面的Line
        private void UpLine(int continentId)
        {
            // Compares each label's Tag with the continent id. The separator's Tag "100" matches
            // no index below 100, so it is set to the gray it already has.
            foreach (Label lala in panel2.Controls)
            {
                if (lala != null)
                {
                    if (Convert.ToInt32(lala.Tag) == continentId)
                    {
                        lala.BackColor = Color.FromArgb(0, 150, 253);
                    }
                    else
                    {
                        lala.BackColor = Color.FromArgb(221, 221, 221);
                    }
                }
            }
        }

        /// <summary>
        /// 列出所有国家
        /// </summary>
        private void LoadCountryListByContentId(int contentId)
        {
            panCountryList.Controls.Clear();
            if (countryList != null)
            {
                List<Country> list = countryList.FindAll(o => o.ContinentId == contentId);//按大洲分类列表
                // Three columns 120 pixels apart from x 20, rows 22 apart from y 3. The first
                // three countries land at (20,3), (140,3) and (260,3); then _i reaches 3, the
                // column resets, and the fourth lands at (20,25).
                int laCoun = 20;
                int laTop = 3;
                int _i = 0;
                foreach (Country country in list)
                {
                    Label lalistwith = new Label();
                    lalistwith.Text = country.CountryName;
                    lalistwith.Tag = country.CountryCode;
                    if (country.CountryCode.Equals(this.CountryCode))
                    {
                        lalistwith.ForeColor = Color.FromArgb(0, 150, 253);
                    }
                    else
                    {
                        lalistwith.ForeColor = Color.FromArgb(153, 153, 153);
                    }
                    lalistwith.Cursor = Cursors.Hand;
                    lalistwith.Click += new EventHandler(La_Click);
                    lalistwith.MouseHover += new EventHandler(CountryControl_MouseHover);
                    lalistwith.Location = new Point(laCoun, laTop);
                    panCountryList.Controls.Add(lalistwith);

                    _i++;
                    if (_i % 3 == 0)
                    {
                        laCoun = 20;
                        laTop += 22;
                    }
                    else
                    {
                        laCoun += 120;
                    }
                }
            }
        }

        private void La_Click(object sender, EventArgs e)
        {
            Label laCountry = (Label)sender;
            // The Tag holds the country code string. Reloading the grid moves the blue highlight
            // to the new pick before base.OnClick notifies listeners.
            this.CountryCode = laCountry.Tag.ToString();
            LoadCountryListByContentId(_contentId);
            base.OnClick(e);
        }

        private void CountryControl_MouseHover(object sender, EventArgs e)
        {
            // Forwards hovers from child panels and labels so that the host sees one MouseHover
            // for the whole control.
            base.OnMouseHover(e);
        }

    }
}
