/*
 * Keeps the breadcrumb path shown on a panel as numbered entries. Each entry has a name, an id, an
 * address label and a separator label, all stored in dictionaries keyed by position. The
 * constructor adds the root at index 1; Add and AddAfter append entries after the current one, and
 * Remove and RemoveAfter drop entries from the end, parking the dropped labels in the
 * removed-label dictionaries. SetCurrent runs after every change to refresh the current id, name
 * and labels and to compute where the next label starts. Clicking an address label raises
 * AddrClick with that label's id and text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 文件路径，面板上显示的自定义文件路径
    /// </summary>
    public class FilePath
    {
        private string _currentPathName = string.Empty;
        private string _currentPathId = string.Empty;
        private static readonly string separator = ">";
        private static readonly string ellspsi = "...... >";
        /// <summary>
        /// Holds the x position that CreateAddrLabel receives for the next label. SetCurrent sets
        /// it to 12 past the current label's LocaltionX, or to 20 when the current index is 0.
        /// </summary>
        private int _lastLocaltionX;
        /// <summary>
        /// Key of the last entry. Keys run 1, 2, 3 and so on with no gaps, because every removal
        /// starts at the end.
        /// </summary>
        private int _currentIndex;
        private PelrafenAddressLabel _currentLabel;
        private PelrafenAddressLabel _currentSLabel;
        /// <summary>
        /// 省略号标签
        /// </summary>
        private Label _lblEllipsi;
        /// <summary>
        /// The four dictionaries below share keys: an index present in one must be present in all,
        /// since SetCurrent reads the same index from each.
        /// </summary>
        private Dictionary<int, string> _listFullPathName;
        private Dictionary<int, string> _listFullPathId;
        private Dictionary<int, PelrafenAddressLabel> _listAddressLabel;
        private Dictionary<int, PelrafenAddressLabel> _listSeparatorLabel;
        /// <summary>
        /// These two dictionaries hold the labels taken out by the latest Remove or RemoveAfter,
        /// keyed by their former index. Each of those calls clears them first.
        /// </summary>
        private Dictionary<int, PelrafenAddressLabel> _listRemoveAddressLabel;
        private Dictionary<int, PelrafenAddressLabel> _listRemoveSeparatorLabel;
        /// <summary>
        /// 地址事件
        /// </summary>
        public event PelrafenDelegate.NotifyAddrClickHandler AddrClick;

        /// <summary>
        /// _currentIndex starts at 0, so adding the root moves it to 1, and the root's id is the
        /// text "-100". The ellipsis label is created before the root entry.
        /// </summary>
        private FilePath(string rootName)
        {
            _listFullPathName = new Dictionary<int, string>();
            _listFullPathId = new Dictionary<int, string>();
            _listAddressLabel = new Dictionary<int, PelrafenAddressLabel>();
            _listSeparatorLabel = new Dictionary<int, PelrafenAddressLabel>();
            _listRemoveAddressLabel = new Dictionary<int, PelrafenAddressLabel>();
            _listRemoveSeparatorLabel = new Dictionary<int, PelrafenAddressLabel>();
            CreateLblEllipsi();
            Add(rootName, (-100).ToString());
        }
        /// <summary>
        /// The chained constructor has already added the root when the length check runs. If the
        /// arrays differ in length, the exception is thrown after that, and no FilePath is
        /// returned.
        /// </summary>
        private FilePath(string rootName, string[] listFullPath, string[] listFullPathId):this(rootName)
        {
            if (listFullPath.Length != listFullPathId.Length)
            {
                throw new Exception("errorPathAndPathIdNoMatch");
            }
            AddAfter(listFullPath, listFullPathId);
        }
        /// <summary>
        /// Sizes the ellipsis label to the measured width of its text in MyCache.font12 and places
        /// it at (0, 20). It is not added to any panel here.
        /// </summary>
        private void CreateLblEllipsi()
        {
            _lblEllipsi = new Label();
            _lblEllipsi.Font = MyCache.font12;
            _lblEllipsi.Text = ellspsi;
            SizeF sf = _lblEllipsi.CreateGraphics().MeasureString(ellspsi,MyCache.font12);
            _lblEllipsi.Width = System.Convert.ToInt32(sf.Width);
            _lblEllipsi.Location = new Point(0, 20);
            _lblEllipsi.TextAlign = ContentAlignment.TopCenter;
        }
        /// <summary>
        /// 创建只含根标题的路径
        /// </summary>
        /// <param name="rootName">根标题</param>
        /// <returns></returns>
        public static FilePath CreateRootPath(string rootName)
        {
            return new FilePath(rootName);
        }
        /// <summary>
        /// 创建要显示的标题
        /// </summary>
        /// <param name="rootName">标题</param>
        /// <param name="listFullPath">文件路径</param>
        /// <param name="listFullPathId">文件ID</param>
        /// <returns></returns>
        public static FilePath CreateRootPath(string rootName, string[] listFullPath, string[] listFullPathId)
        {
            return new FilePath(rootName, listFullPath, listFullPathId);
        }
        /// <summary>
        /// 添加一个一个标题
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="fullPathId"></param>
        /// <returns></returns>
        public FilePath Add(string fullPath, string fullPathId)
        {
            // Incremented before the dictionaries are filled, so the new entry gets the next free
            // key. A key already in use would make Dictionary.Add throw.
            CurrentIndex++;
            PelrafenAddressLabel label = null;
            PelrafenAddressLabel slabel = null;
            CreateLabel(fullPath, fullPathId, ref label, ref slabel);
            _listFullPathName.Add(CurrentIndex,fullPath);
            _listFullPathId.Add(CurrentIndex, fullPathId);
            _listAddressLabel.Add(CurrentIndex, label);
            _listSeparatorLabel.Add(CurrentIndex, slabel);
            SetCurrent();
            return this;
        }
        /// <summary>
        /// 将路径列表添加进当前的标题集合中
        /// </summary>
        /// <param name="listFullPath"></param>
        /// <param name="listFullPathId"></param>
        /// <returns></returns>
        public FilePath AddAfter(string[] listFullPath, string[] listFullPathId)
        {
            for (int i = 0; i < listFullPath.Length; i++)
            {
                if (listFullPathId[i] == "0")
                    continue;
                CurrentIndex++;
                PelrafenAddressLabel label = null;
                PelrafenAddressLabel slabel = null;
                CreateLabel(listFullPath[i], listFullPathId[i],ref label,ref slabel);
                _listFullPathName.Add(CurrentIndex, listFullPath[i]);
                _listFullPathId.Add(CurrentIndex, listFullPathId[i]);
                _listAddressLabel.Add(CurrentIndex, label);
                _listSeparatorLabel.Add(CurrentIndex, slabel);
                // Updated inside the loop so each following label is placed 12 past the one just
                // created. SetCurrent computes the same value again after the loop.
                _lastLocaltionX = CurrentIndex == 0 ? 20 : label.LocaltionX + 12;
            }
            SetCurrent();
            return this;
        }
        /// <summary>
        /// 创建新的显示标题
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="fullPathId"></param>
        /// <param name="label"></param>
        /// <param name="slabel"></param>
        private void CreateLabel(string fullPath, string fullPathId, ref PelrafenAddressLabel label, ref PelrafenAddressLabel slabel)
        {
            label = PelrafenAddressLabel.CreateAddrLabel(fullPath, fullPathId, _lastLocaltionX);
            label.Click += Label_Click;
            slabel = PelrafenAddressLabel.CreateSeparatorLabel(separator, label.LocaltionX);

        }
        /// <summary>
        /// 点击标题实现的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Label_Click(object sender, EventArgs e)
        {
            PelrafenAddressLabel btn = (PelrafenAddressLabel)sender;
            string id = btn.Tag.ToString();
            AddrClick(id, btn.Text);
        }
        /// <summary>
        /// 移除最后一个显示的标题
        /// </summary>
        /// <returns></returns>
        public FilePath Remove()
        {
            ListRemoveAddressLabel.Clear();
            ListRemoveSeparatorLabel.Clear();
            Remove(_currentIndex);
            CurrentIndex--;
            SetCurrent();
            return this;
        }
        /// <summary>
        /// 移除指定序列的标题
        /// </summary>
        /// <param name="index"></param>
        private void Remove(int index)
        {
            ListRemoveAddressLabel.Add(index, _listAddressLabel[_currentIndex]);
            ListRemoveSeparatorLabel.Add(index, _listSeparatorLabel[_currentIndex]);
            _listFullPathName.Remove(_currentIndex);
            _listFullPathId.Remove(_currentIndex);
            _listAddressLabel.Remove(_currentIndex);
            _listSeparatorLabel.Remove(_currentIndex);
        }

        /// <summary>
        /// Finds the first entry whose id equals selectedPathId, then keeps that entry and
        /// everything before it. If no id matches, selectedIndex stays 0.
        /// </summary>
        public FilePath RemoveAfterById(string selectedPathId)
        {
            int selectedIndex = 0;
            foreach (KeyValuePair<int, string> pair in ListFullPathId)
            {
                if (pair.Value == selectedPathId)
                {
                    selectedIndex = pair.Key;
                    break;
                }
            }
            return RemoveAfter(selectedIndex);
        }
        /// <summary>
        /// 移除序列之后的标题
        /// </summary>
        /// <param name="selectedIndex"></param>
        /// <returns></returns>
        public FilePath RemoveAfter(int selectedIndex)
        {
            ListRemoveAddressLabel.Clear();
            ListRemoveSeparatorLabel.Clear();
            // Removes entries from the end down to selectedIndex, so that entry becomes current.
            // With entries 1 to 4 and selectedIndex 2, entries 4 and 3 are removed. A
            // selectedIndex at or above the current index removes nothing.
            while (_currentIndex > selectedIndex)
            {
                Remove(_currentIndex);
                _currentIndex--;
            }
            SetCurrent();
            return this;
        }
        /// <summary>
        /// Every dictionary must have an entry at _currentIndex, or the lookups throw
        /// KeyNotFoundException. The next position is 12 past the current label, so a label at
        /// LocaltionX 100 gives 112.
        /// </summary>
        private void SetCurrent()
        {
            _currentPathId = _listFullPathId[_currentIndex];
            _currentPathName = ListFullPathName [_currentIndex];
            _currentLabel = _listAddressLabel[_currentIndex];
            _currentSLabel = _listSeparatorLabel[_currentIndex];
            _lastLocaltionX = _currentIndex == 0 ? 20 : CurrentLabel.LocaltionX + 12;
        }
        #region variation
        /// <summary>
        /// 标题的文件路径
        /// </summary>
        public Dictionary<int, string> ListFullPathName
        {
            get { return _listFullPathName; }
            set { _listFullPathName = value; }
        }
        /// <summary>
        /// 标题的id集合
        /// </summary>
        public Dictionary<int, string> ListFullPathId
        {
            get { return _listFullPathId; }
            set { _listFullPathId = value; }
        }
        /// <summary>
        /// 全部标题列表
        /// </summary>
        public Dictionary<int, PelrafenAddressLabel> ListAddressLabel
        {
            get { return _listAddressLabel; }
            set { _listAddressLabel = value; }
        }
        /// <summary>
        /// 当前标题在标题列表中的编号
        /// </summary>
        public int CurrentIndex { get => _currentIndex; set => _currentIndex = value; }
        /// <summary>
        /// 当前标题的id
        /// </summary>
        public string CurrentPathId { get => _currentPathId; set => _currentPathId = value; }
        /// <summary>
        /// 当前标题的文件路径
        /// </summary>
        public string CurrentPathName { get => _currentPathName; set => _currentPathName = value; }
        /// <summary>
        /// 当前的标题label
        /// </summary>
        public PelrafenAddressLabel CurrentLabel { get => _currentLabel; set => _currentLabel = value; }
        /// <summary>
        /// 全部的分割符标题
        /// </summary>
        public Dictionary<int, PelrafenAddressLabel> ListSeparatorLabel
        {
            get { return _listSeparatorLabel; }
            set { _listSeparatorLabel = value; }
        }
        /// <summary>
        /// 当前的分割符标题
        /// </summary>
        public PelrafenAddressLabel CurrentSLabel { get => _currentSLabel; set => _currentSLabel = value; }
        /// <summary>
        /// 最后一个标题所在面板的位置
        /// </summary>
        public int LastLocaltionX { get => _lastLocaltionX; set => _lastLocaltionX = value; }
        /// <summary>
        /// 被移除的标题列表
        /// </summary>
        public Dictionary<int, PelrafenAddressLabel> ListRemoveAddressLabel
        {
            get
            {
                return _listRemoveAddressLabel;
            }
            set
            {
                _listRemoveAddressLabel = value;
            }
        }
        /// <summary>
        /// 被移除的分隔符标题列表
        /// </summary>
        public Dictionary<int, PelrafenAddressLabel> ListRemoveSeparatorLabel
        {
            get
            {
                return _listRemoveSeparatorLabel;
            }
            set
            {
                _listRemoveSeparatorLabel = value;
            }
        }
        /// <summary>
        /// 省略号标签
        /// </summary>
        public Label LblEllipsi { get => _lblEllipsi; set => _lblEllipsi = value; }
        #endregion
    }
}
