/*
 * Defines a combo-box item that pairs a value with an image, and a collection wrapper that
 * forwards adding, inserting, removing, lookup and indexing to a ComboBox.ObjectCollection held in
 * ItemsBase. Add, Insert and Remove then invoke the UpdateItems handler so the owner can refresh;
 * lookups and indexer writes do not. Both ItemsBase and UpdateItems must be set before the first
 * Add, Insert or Remove.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    //=====================================================
    #region コンボボックス専用アイテムクラス
    [Serializable]
    public class ComboBoxItem
    {
        /// <summary>
        /// 値
        /// </summary>
        private object _value;
        public object Value
        {
            set { _value = value; }
            get { return _value; }
        }

        /// <summary>
        /// 画像
        /// </summary>
        private Image _image;

        public Image Image
        {
            set { _image = value; }
            get { return _image; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ComboBoxItem()
        {
            // The defaults are an empty-string value and a 1x1 bitmap, so neither ToString nor
            // Image yields null for an item made this way.
            this._value = string.Empty;
            this._image = new Bitmap(1, 1);
        }

        /// <summary>
        /// Passing a null value here makes ToString throw later.
        /// </summary>
        public ComboBoxItem(object value)
        {
            this._value = value;
            this._image = new Bitmap(1, 1);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="image">画像</param>
        public ComboBoxItem(object value, Image image)
        {
            this._value = value;
            this._image = image;
        }

        /// <summary>
        /// 表示する文字列を生成
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The combo box displays this text; a null Value throws NullReferenceException.
            return this._value.ToString();
        }
    }
    #endregion //コンボボックス専用アイテムクラス

    //======================================================
    #region 追加情報付き可変アイテムリストクラス
    //※ ComboBox.ObjectCollection(this.ItemsBase)にキャストしてあるので
    //　 Insert, Add,Indexof, Remove 以外は使用しないように!
    public class ComboCollection<TComboBoxItem> : CollectionBase
    {
        /// <summary>
        /// アイテム更新時の処理
        /// </summary>
        public EventHandler UpdateItems;
        /// <summary>
        /// コレクションのオブジェクトにキャストされている ComboBox.ObjectCollection が入る
        /// 内部操作専用プロパティ
        /// </summary>
        public ComboBox.ObjectCollection ItemsBase
        {
            // Must be assigned before any member is used, because every operation forwards to it;
            // none of the members here touch CollectionBase's own list.
            get;
            set;
        }

        /// <summary>
        /// インデクサー
        /// </summary>
        public ComboBoxItem this[int index]
        {

            set
            {   //代入
                // Setting an item goes straight to the combo box and does not invoke UpdateItems.
                ItemsBase[index] = value;
            }
            get
            {   //取得
                // The cast throws InvalidCastException if the slot holds something other than a
                // ComboBoxItem.
                return (ComboBoxItem)ItemsBase[index];
            }
        }

        /// <summary>
        /// 追加
        /// </summary>
        public int Add(ComboBoxItem value)
        {   //追加リストに追加
            // Returns the combo box's index for the new item. UpdateItems is invoked directly, so
            // a null handler throws after the item has already been added.
            int returnValue = ItemsBase.Add(value);
            //親に伝えてアイテム更新
            UpdateItems(this, null);
            return returnValue;
        }

        /// <summary>
        /// 検索
        /// </summary>
        public int IndexOf(ComboBoxItem value)
        {   //追加リストから検索
            return ItemsBase.IndexOf(value);
        }

        /// <summary>
        /// 挿入
        /// </summary>
        public void Insert(int index, ComboBoxItem value)
        {   //追加リストに追加
            // Same order as Add: the item is inserted before the handler runs.
            ItemsBase.Insert(index, value);
            //親に伝えてアイテム更新
            UpdateItems(this, null);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Remove(ComboBoxItem value)
        {   //追加リストから削除
            // UpdateItems runs whether or not the item was present.
            ItemsBase.Remove(value);
            //親に伝えてアイテム更新
            UpdateItems(this, null);
        }

        /// <summary>
        /// 存在チェック
        /// </summary>
        public bool Contains(ComboBoxItem value)
        {   //追加リストから検索
            // A lookup only; the handler is not called.
            return ItemsBase.Contains(value);
        }


    }
    #endregion
}
