// Stand-in for Mono.Android's Android.Widget: widgets keep text, checked state, selection and adapters, and raise
// their events when the host changes them (PerformClick, SetSelection, Checked, Text); Toast records what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast: Show records its text in AndroidHost.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        public void SetText(string text) => Text = text;
        public void SetText(int resId) => Text = Android.App.AndroidHost.Application.GetString(resId);
        public void Show() => Android.App.AndroidHost.Toasts.Add(Text ?? (View as TextView)?.Text);
        /// <summary>
        /// Cancel has an empty body in this stub, so a shown toast stays in AndroidHost.Toasts; on
        /// Android, cancel hides a toast that is showing and stops one that has not yet appeared.
        /// </summary>
        public void Cancel() { }
    }

    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected TextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        string text = "";
        /// <summary>Setting the text raises BeforeTextChanged, TextChanged and AfterTextChanged, as Android does.</summary>
        public virtual string Text
        {
            get => text;
            set
            {
                value ??= "";
                var old = text;
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, value.Length));
                text = value;
                OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, old.Length, value.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(value)));
            }
        }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }
        public void SetText(string t, BufferType type) => Text = t;
        public void SetText(int resId) => Text = Context.GetString(resId);
        public void SetText(Java.Lang.ICharSequence t, BufferType type) => Text = t?.ToString();
        public void SetText(char[] t, int start, int len) => Text = new string(t, start, len);
        public void Append(string t) => Text += t;
        public int Length() => Text.Length;
        public string Hint { get; set; }
        public void SetHint(int resId) => Hint = Context.GetString(resId);
        public float TextSize { get; set; } = 14f;
        /// <summary>
        /// The unit is ignored, so TextSize holds the raw number passed in. On Android, the size is
        /// converted to pixels by the unit, and TextSize reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public Typeface Typeface { get; set; }
        /// <summary>
        /// The style argument is ignored, and only the typeface is stored. On Android, a style the
        /// typeface lacks is applied as fake bold or skew.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetSingleLine() => SetSingleLine(true);
        /// <summary>
        /// SetSingleLine, SetTextIsSelectable and both SetTextAppearance overloads have empty
        /// bodies in this stub. On Android, they change line limits, selectability and the text's
        /// styling.
        /// </summary>
        public void SetSingleLine(bool singleLine) { }
        public void SetTextIsSelectable(bool b) { }
        public void SetTextAppearance(int resId) { }
        public void SetTextAppearance(Context c, int resId) { }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public bool Editable => false;
        public void SetFilters(IInputFilter[] filters) => Filters = filters;
        public IInputFilter[] Filters { get; private set; }
        public int SelectionStart { get; protected set; }
        public int SelectionEnd { get; protected set; }
        public Paint Paint { get; } = new Paint();
        /// <summary>
        /// LineCount counts newline-separated pieces, so "a\nb" gives 2, and even empty text gives
        /// 1. On Android, the count comes from the laid-out text, wraps included, and is 0 before
        /// layout.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;
        public void AddTextChangedListener(ITextWatcher watcher)
        {
            BeforeTextChanged += (s, e) => watcher.BeforeTextChanged(e.Text, e.Start, e.BeforeCount, e.AfterCount);
            TextChanged += (s, e) => watcher.OnTextChanged(e.Text, e.Start, e.BeforeCount, e.AfterCount);
            AfterTextChanged += (s, e) => watcher.AfterTextChanged(e.Editable);
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>The user presses the keyboard's action key (Done, Next, ...).</summary>
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            var e = new EditorActionEventArgs(false, action, null);
            EditorAction?.Invoke(this, e);
            return e.Handled;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
        public interface IOnEditorActionListener : IJavaObject { bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e); }
        public enum BufferType { Normal = 0, Editable = 2 }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected EditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public void SetSelection(int index) => SetSelection(index, index);
        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop > Text.Length) throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Text.Length);
            SelectionStart = start; SelectionEnd = stop; OnSelectionChanged(start, stop);
        }
        protected virtual void OnSelectionChanged(int selStart, int selEnd) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context) { }
        public IListAdapter Adapter { get; set; }
        public void SetAdapter<T>(T adapter) where T : IListAdapter => Adapter = adapter;
        /// <summary>
        /// Threshold starts at 0 in this stub, unlike Android, where the default is 2 typed
        /// characters. ShowDropDown does nothing, and nothing in this stub raises ItemClick.
        /// </summary>
        public int Threshold { get; set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public void ShowDropDown() { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected Button(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    /// <summary>A two-state button: a click toggles Checked; changing Checked raises CheckedChange.</summary>
    public abstract class CompoundButton : Button, ICheckable
    {
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context) { }
        bool isChecked;
        public virtual bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        public virtual void Toggle() => Checked = !Checked;
        internal override void OnClickInternal() => Toggle();
        public void SetButtonDrawable(int resId) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
        public interface IOnCheckedChangeListener : IJavaObject { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
    }

    public interface ICheckable : IJavaObject { bool Checked { get; set; } void Toggle(); }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected ImageView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        /// <summary>The resource id last shown (0 for a bitmap or drawable).</summary>
        public int ImageResource { get; private set; }
        public Bitmap ImageBitmap { get; private set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) { ImageResource = resId; ImageBitmap = null; Drawable = new Android.Graphics.Drawables.Drawable { ResourceId = resId }; }
        public void SetImageBitmap(Bitmap bm) { ImageBitmap = bm; ImageResource = 0; Drawable = null; }
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable d) { Drawable = d; ImageResource = d?.ResourceId ?? 0; ImageBitmap = null; }
        public ScaleType ScaleType { get; set; }
    }

    public enum ScaleType { Matrix = 0, Center = 5 }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected ImageButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected FrameLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected LinearLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; set; }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum LayoutRules { Below = 3, CenterVertical = 15 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected RelativeLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public TableLayout(Context context, IAttributeSet attrs) : base(context) { }
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height, weight) { }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context) { }
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams() : base(MatchParent, WrapContent) { }
            public LayoutParams(int column) : base(MatchParent, WrapContent) { Column = column; }
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height, weight) { }
            public int Column { get; set; }
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context) { }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
        public const int Undefined = int.MinValue;
        public static Spec InvokeSpec(int start, float weight) => new Spec(start, 1, weight);
        public static Spec InvokeSpec(int start, int size) => new Spec(start, size, 0f);
        public static Spec InvokeSpec(int start) => new Spec(start, 1, 0f);
        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, float weight) { Start = start; Size = size; Weight = weight; }
            public int Start { get; } public int Size { get; } public float Weight { get; }
        }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent) { }
            public LayoutParams(Spec rowSpec, Spec columnSpec) : this() { RowSpec = rowSpec; ColumnSpec = columnSpec; }
            public Spec RowSpec { get; set; } = new Spec(Undefined, 1, 0f);
            public Spec ColumnSpec { get; set; } = new Spec(Undefined, 1, 0f);
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context) { }
        /// <summary>
        /// The offsets are stored as given. On Android, ScrollView clamps the scroll position to
        /// its child's extent, so values beyond the content are reduced.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        int progress;
        public virtual int Progress { get => progress; set { progress = Math.Max(0, Math.Min(Max, value)); OnProgressSet(); } }
        internal virtual void OnProgressSet() { }
        /// <summary>
        /// Max is a plain property here, so lowering it leaves a larger Progress unchanged until
        /// Progress is set again. On Android, setting max also clamps the current progress.
        /// </summary>
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
    }

    // ---- adapters ----

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);
        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<Android.Database.DataSetObserver> observers = new List<Android.Database.DataSetObserver>();
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool IsEmpty => Count == 0;
        public virtual bool IsEnabled(int position) => true;
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => observers.Add(observer);
        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => observers.Remove(observer);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromValue(this[position]);
    }

    /// <summary>An adapter over a list; GetView gives a TextView with the item's text.</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        internal readonly List<object> items;
        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects) { Context = context; items = objects.Cast<object>().ToList(); }
        /// <summary>
        /// textViewResourceId is ignored here. GetView never uses the resource ids and always
        /// returns a bare TextView. On Android, the layout is inflated and the id picks the
        /// TextView inside it.
        /// </summary>
        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects) : this(context, resource, objects) { }
        public Context Context { get; }
        public int DropDownViewResource { get; private set; }
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromValue(items[position]);
        public override long GetItemId(int position) => position;
        /// <summary>
        /// The view is reused only when convertView is a TextView, and the text is the item's
        /// ToString(). With the bare TextView described above, a null item gives "", because the
        /// Text setter maps null to empty.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var tv = convertView as TextView ?? new TextView(Context);
            tv.Text = items[position]?.ToString();
            return tv;
        }
        public void SetDropDownViewResource(int resource) => DropDownViewResource = resource;
        internal bool NotifyOnChange = true;
        internal void Changed() { if (NotifyOnChange) NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); Changed(); }
        public void Sort(System.Collections.IComparer c) { items.Sort(c.Compare); Changed(); }
        /// <summary>
        /// Filter is always null in this stub, whereas Android's ArrayAdapter returns a working
        /// filter. Because of this, filtering an AutoCompleteTextView over it does nothing.
        /// </summary>
        public Filter Filter => null;
        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
            new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : base(context, resource, new List<T>(objects)) { }
        public new T GetItem(int position) => (T)items[position];
        public int GetPosition(T item) => items.IndexOf(item);
        public void Add(T item) { items.Add(item); Changed(); }
        public void Insert(T item, int index) { items.Insert(index, item); Changed(); }
        public void Remove(T item) { items.Remove(item); Changed(); }
    }

    public interface IFilterable : IJavaObject { Filter Filter { get; } }
    public abstract class Filter : Java.Lang.Object { }

    /// <summary>A view over an adapter: setting the selection raises ItemSelected (on the loop, as Android does); a host clicks items with PerformItemClick.</summary>
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context) { }
        protected AdapterView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        internal IAdapter RawAdapter { get; set; }
        public int Count => RawAdapter?.Count ?? 0;
        public int SelectedItemPosition { get; private set; } = InvalidPosition;
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItem(SelectedItemPosition) : null;
        public View SelectedView => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetView(SelectedItemPosition, null, this) : null;

        internal void AdapterChanged()
        {
            if (SelectedItemPosition >= Count) SelectedItemPosition = Count - 1;
            if (SelectedItemPosition < 0 && Count > 0 && SelectsOnSet) Select(0);
            else if (Count == 0 && SelectedItemPosition >= 0) { SelectedItemPosition = InvalidPosition; Android.App.AndroidHost.Enqueue(null, () => NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this)), 0); }
        }
        internal virtual bool SelectsOnSet => false;

        public virtual void SetSelection(int position) => Select(position);
        void Select(int position)
        {
            if (position < 0 || position >= Count) return;
            bool changed = position != SelectedItemPosition;
            SelectedItemPosition = position;
            if (changed) Android.App.AndroidHost.Enqueue(null, () =>
            {
                if (SelectedItemPosition == position) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, SelectedView, position, RawAdapter.GetItemId(position)));
            }, 0);
        }

        /// <summary>The user taps an item: ItemClick runs (and, for choice lists, the item is checked).</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            OnItemClicked(position);
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }
        internal virtual void OnItemClicked(int position) { }
        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null) return false;
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, e);
            return e.Handled;
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public class NothingSelectedEventArgs : EventArgs { public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; } public AdapterView Parent { get; } }
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public interface IOnItemSelectedListener : IJavaObject { void OnItemSelected(AdapterView parent, View view, int position, long id); void OnNothingSelected(AdapterView parent); }
        public interface IOnItemClickListener : IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        readonly Observer observer;
        protected AdapterView(Context context) : base(context) { observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : this(context) { }
        protected AdapterView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { observer = new Observer(this); }
        public virtual T Adapter
        {
            get => (T)RawAdapter;
            set
            {
                RawAdapter?.UnregisterDataSetObserver(observer);
                RawAdapter = value;
                value?.RegisterDataSetObserver(observer);
                AdapterChanged();
            }
        }
        sealed class Observer : Android.Database.DataSetObserver
        {
            readonly AdapterView owner;
            public Observer(AdapterView o) { owner = o; }
            public override void OnChanged() => owner.AdapterChanged();
        }
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context) { }
        readonly HashSet<int> checkedItems = new HashSet<int>();
        public ChoiceMode ChoiceMode { get; set; }
        public bool IsItemChecked(int position) => checkedItems.Contains(position);
        /// <summary>
        /// This stub records the check in every ChoiceMode, including None. On Android,
        /// setItemChecked does nothing when the choice mode is none. In Single mode, checking one
        /// position first clears all others, as on Android.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single && value) checkedItems.Clear();
            if (value) checkedItems.Add(position); else checkedItems.Remove(position);
        }
        internal override void OnItemClicked(int position)
        {
            if (ChoiceMode == ChoiceMode.Single) SetItemChecked(position, true);
            else if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal) SetItemChecked(position, !IsItemChecked(position));
        }
        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        public class ScrollEventArgs : EventArgs { }
        public class ScrollStateChangedEventArgs : EventArgs { }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        /// <summary>
        /// Both SetSelector overloads have empty bodies here, so the selector drawable is never
        /// kept.
        /// </summary>
        public void SetSelector(int resId) { }
        public void SetSelector(Android.Graphics.Drawables.Drawable d) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context) { }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context) { }
        internal override bool SelectsOnSet => true;
        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    /// <summary>A spinner selects its first item when an adapter with items is set, as Android does.</summary>
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        public int DropDownWidth { get; set; }
    }

    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(Context context) { }
        /// <summary>
        /// The width and height arguments are ignored, so Width and Height stay 0 unless set
        /// afterwards. On Android, these constructors set the popup's size.
        /// </summary>
        public PopupWindow(View contentView, int width, int height) { ContentView = contentView; }
        public PopupWindow(View contentView, int width, int height, bool focusable) { ContentView = contentView; Focusable = focusable; }
        public View ContentView { get; set; }
        public bool IsShowing { get; private set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// SetBackgroundDrawable and Update have empty bodies in this stub.
        /// </summary>
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        /// <summary>
        /// The window is added to AndroidHost.Popups once, with the Contains check stopping
        /// duplicates on a second show. Dismiss clears IsShowing and raises DismissEvent only if
        /// the window is showing, and it never removes the window from Popups.
        /// </summary>
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { IsShowing = true; if (!Android.App.AndroidHost.Popups.Contains(this)) Android.App.AndroidHost.Popups.Add(this); }
        public void Dismiss() { if (!IsShowing) return; IsShowing = false; DismissEvent?.Invoke(this, EventArgs.Empty); }
        public void Update() { }
        public bool Touchable { get; set; } = true;
        public int AnimationStyle { get; set; }
        public event EventHandler DismissEvent;
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        /// <summary>
        /// Only OnChanged exists in this stub. Android's DataSetObserver also has OnInvalidated,
        /// and nothing here calls it.
        /// </summary>
        public virtual void OnChanged() { }
    }
}
