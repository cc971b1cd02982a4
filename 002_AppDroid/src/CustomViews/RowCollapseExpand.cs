using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Cross;
using System;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// A header row that toggles between a collapse and an expand icon on tap and reports each
    /// toggle through OnCollapseExpand.
    /// </summary>
    public class RowCollapseExpand : RelativeLayout
    {
        /// <summary>
        /// The row of RelativeLayout.
        /// </summary>
        private RelativeLayout layout;
        /// <summary>
        /// TextView of the display text.
        /// </summary>
        private TextView text;
        /// <summary>
        /// ImageView for collapse mode. 
        /// </summary>
        private ImageView collapse;
        /// <summary>
        /// ImageView for expand mode.
        /// </summary>
        private ImageView expand;
        /// <summary>
        /// Android context.
        /// </summary>
        private Context context;

        /// <summary>
        /// Event to handle collapse and expand action.
        /// </summary>
        public event System.Action<bool> OnCollapseExpand;

        /// <summary>
        /// The constructor.
        /// </summary>
        protected RowCollapseExpand(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        public RowCollapseExpand(Android.Content.Context context) : this(context, null)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        public RowCollapseExpand(Android.Content.Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            // The three-argument constructor has already stored the context, so this assignment
            // repeats it.
            this.context = context;
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        /// <param name="defStyle">Defined style.</param>
        public RowCollapseExpand(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            // Inflates row_collapse_expand into this view, which must contain the Layout, text,
            // collapse and expand ids before FindViews runs.
            Inflate(context, Resource.Layout.row_collapse_expand, this);
            Initialize();
        }

        /// <summary>
        /// Method to destroy and release all variables.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to initialize.
        /// </summary>
        private void Initialize()
        {
            FindViews();
            InitFields();
            InitViews();
        }

        /// <summary>
        /// Method to find all widgets.
        /// </summary>
        private void FindViews()
        {
            layout = FindViewById<RelativeLayout>(Resource.Id.Layout);
            text = FindViewById<TextView>(Resource.Id.text);
            collapse = FindViewById<ImageView>(Resource.Id.collapse);
            expand = FindViewById<ImageView>(Resource.Id.expand);
        }

        /// <summary>
        /// Method to initialize all fields.
        /// </summary>
        private void InitFields()
        {
        }

        /// <summary>
        /// Method to set all widgets's properties.
        /// </summary>
        private void InitViews()
        {
            layout.Click += layout_Click;
        }

        /// <summary>
        /// Event handler for layout's Click.
        /// </summary>
        private void layout_Click(object sender, EventArgs e)
        {
            try
            {
                // The collapse icon being visible is the current state, and it is passed in so
                // that the click flips it.
                setCollapseExpandVisibility(collapse.Visibility == ViewStates.Visible);
            }
            catch (Exception ex)
            {
                // Exceptions from toggling, including those thrown by OnCollapseExpand
                // subscribers, are logged instead of reaching the click dispatcher.
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Method to change image visibility of collapse and expand.
        /// </summary>
        private void setCollapseExpandVisibility(bool isCollapseVisible)
        {
            // The argument describes the state before the toggle: true hides the collapse icon and
            // shows the expand icon.
            if (isCollapseVisible)
            {
                collapse.Visibility = ViewStates.Gone;
                expand.Visibility = ViewStates.Visible;
            }
            else
            {
                collapse.Visibility = ViewStates.Visible;
                expand.Visibility = ViewStates.Gone;
            }
            if (OnCollapseExpand != null)
            {
                // Subscribers receive the pre-toggle value, true when the row has just switched to
                // showing the expand icon.
                OnCollapseExpand(isCollapseVisible);
            }
        }

        /// <summary>
        /// Get or set the display text.
        /// </summary>
        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }

        /// <summary>
        /// Get or set the visibility of ImageView collapse.
        /// </summary>
        public bool CollapseVisibility
        {
            get
            {
                return collapse.Visibility == ViewStates.Visible;
            }
            // Setting true passes false so the collapse icon ends up visible; the event fires even
            // when the value does not change.
            set
            {
                setCollapseExpandVisibility(!value);
            }
        }
    }
}
