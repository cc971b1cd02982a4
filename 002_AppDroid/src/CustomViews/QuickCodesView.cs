using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GridLayout = Android.Support.V7.Widget.GridLayout;
using App.Droid.Utils;
using Android.OS;
using App.Services.Poco;

namespace App.Droid.CustomViews
{
    public class QuickCodesView : GridLayout
    {
        private List<string> codes = new List<string>();

        /// <summary>
        /// These negative results let callers tell failures apart from the positive new count that
        /// AddItem returns on success.
        /// </summary>
        public const int ALREADY_PRESENT = -1;
        public const int NOT_ENOUGH_SPACE = -2;

        /// <summary>
        /// AddItem stops at this many codes, which is five full rows of the three-column grid.
        /// </summary>
        const int maxItemsCount = 15;

        Func<string, bool> clickHandler;

        bool readOnly = true;

        /// <summary>
        /// Sets the ClickHandler.
        /// </summary>
        /// <value>The click handler.</value>
        public Func<string, bool> ClickHandler
        {
            set
            {
                clickHandler = value;
            }
        }

        /// <summary>
        /// Sets the ReadOnly.
        /// </summary>
        /// <value>Read only.</value>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // Handlers are attached only when moving from read-only to editable; setting
                // read-only again never detaches them, and a second change to editable does not
                // attach them twice.
                if (readOnly && !value)
                {
                    for (int i = 0; i < ChildCount; i++)
                    {
                        // Every child is expected to be a wrapper layout with the button at index
                        // 0, as AddItem builds them.
                        LinearLayout layout = (LinearLayout)GetChildAt(i);
                        ((Button)((ViewGroup)layout).GetChildAt(0)).Touch -= button_Touch;
                        ((Button)((ViewGroup)layout).GetChildAt(0)).Touch += button_Touch;
                        layout.Drag -= layout_Drag;
                        layout.Drag += layout_Drag;
                    }
                }
                readOnly = value;
            }
        }

        /// <summary>
        /// Sets the drop zone.
        /// </summary>
        /// <value>The drop zone.</value>
        public View DropZone
        {
            set
            {
                // The handler is removed from the previous zone first, so that an old zone can no
                // longer delete codes.
                if (dropZone != null)
                {
                    dropZone.Drag -= OutOfGrid_Drop;
                }

                dropZone = value;

                if (dropZone != null)
                {
                    dropZone.Drag += OutOfGrid_Drop;
                }
            }
        }

        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        public QuickCodesView(Context context) : base(context)
        {
            // The inflated view has no root and is thrown away; the grid's content comes from
            // AddItems.
            View.Inflate(Context, Resource.Layout.QuickCodesViewLayout, null);
            Initialize();
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="ctx">Context.</param>
        /// <param name="attrs">Attributess.</param>
        public QuickCodesView(Context ctx, IAttributeSet attrs) : base(ctx, attrs)
        {
            View.Inflate(Context, Resource.Layout.QuickCodesViewLayout, null);
            Initialize();
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="ctx">Context.</param>
        /// <param name="attrs">Attributess.</param>
        /// <param name="defStyle">Definition style.</param>
        public QuickCodesView(Context ctx, IAttributeSet attrs, int defStyle) : base(ctx, attrs, defStyle)
        {
            View.Inflate(Context, Resource.Layout.QuickCodesViewLayout, null);
            Initialize();
        }

        /// <summary>
        /// Creates the cell buttons based in the memory.
        /// </summary>
        public void AddItems()
        {
            //Get QuickCodes from Job in the memory and Add.
            var activedJob = PlateauService.jobService.GetActiveJob();
            if (activedJob != null)
            {
                List<string> quickCodes = PlateauService.jobService.GetQuickCodes(activedJob);
                if (quickCodes != null)
                {
                    foreach (var quickCode in quickCodes)
                    {
                        AddItem(quickCode);
                    }
                }                
            }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        void Initialize()
        {
            // The column count must be set before AddItems, because items use column weight to
            // share the width.
            this.ColumnCount = 3;

            AddItems();
        }
        
        /// <summary>
        /// Remueve el item de la interfaz grafica en QuickCodesView.
        /// </summary>
        /// <param name="text">El texto del item a remueve.</param>
        public void RemoveItem(string text)
        {
            // codes and the child views are kept in the same order, so one index addresses both.
            int index = codes.IndexOf(text);
            if (index >= 0)
            {

                codes.RemoveAt(index);
                RemoveViewAt(index);
            }
        }

        /// <summary>
        /// Clears contents.
        /// </summary>
        public void Clear()
        {            
            codes.Clear();
            RemoveAllViews();
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            if (clickHandler != null) 
            {
                Button button = (Button)sender;
                // The handler's bool result is ignored.
                clickHandler(button.Text);
            }
        }

        /// <summary>
        /// Metodo que guarda en la memoria el cambio de los QuickCodes, para mantener los cambios persistentes.
        /// </summary>
        public void Save()
        {            
            var activedJob = PlateauService.jobService.GetActiveJob();
            PlateauService.jobService.UpdateQuickCodes(codes, activedJob);
        }

        /// <summary>
        /// Build cell buttons based une text.
        /// </summary>
        /// <returns>The occurrence.</returns>
        /// <param name="text">An string with any text.</param>
        public int AddItem(string text)
        {
            // Codes are unique; a duplicate returns ALREADY_PRESENT and nothing is added.
            if (codes.Contains(text))
            {
                return ALREADY_PRESENT;
            }

            if (codes.Count >= maxItemsCount)
            {
                return NOT_ENOUGH_SPACE;
            }

            // Button.
            Button button = (Button)View.Inflate(Context, Resource.Layout.QuickCodesViewButton, null);
            // Drag handlers are attached only while editable; the ReadOnly setter attaches them to
            // existing items later.
            if (!readOnly)
            {
                button.Touch += button_Touch;
            }
            button.Text = text;
            button.Click += Btn_Click;

            // Layout
            LinearLayout layout = (LinearLayout)View.Inflate(Context, Resource.Layout.QuickCodesViewButtonLayout, null);
            if (!readOnly)
            {
                layout.Drag += layout_Drag;
            }

            // The button fills its wrapper, and the wrapper is what the grid and drag code move
            // around.
            layout.AddView(button, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent));

            // Grid
            GridLayout.LayoutParams layoutParams = new GridLayout.LayoutParams
            {
                Width = 0,
                Height = 80,
                ColumnSpec = GridLayout.InvokeSpec(GridLayout.Undefined, 1f),
                TopMargin = 5,
                BottomMargin = 5,
                LeftMargin = 5,
                RightMargin = 5
            };

            AddView(layout, layoutParams);

            // Save in the list of text to RemoveItem.
            codes.Add(text);
            // On success this returns the new count, which is at least 1.
            return codes.Count;
        }

        //************************//
        //                       ///
        //  Drag & Drop Codes.  ///
        //                     ///
        //********************//

        int fromIndex;
        int toIndex;
        void button_Touch(object sender, View.TouchEventArgs e)
        {
            if (readOnly)
            {
                e.Handled = false;
                return;
            }

            View button = (View)sender;
            ViewGroup parentView = (ViewGroup)button.Parent;
            // Press down starts a drag that carries the button as local state; the clip data is
            // empty.
            if (e.Event.Action == MotionEventActions.Down)
            {
                // Asignamos el texto del quickcode que se va a mover, NO CAPTURA EL VIEW NI MUEVE NADA.
                ClipData data = ClipData.NewPlainText("", "");

                // En esta variable es donde se asigna cual es el view que quiero mover.
                View.DragShadowBuilder shadowBuilder = new View.DragShadowBuilder(button);

                // En base a la variable del view, y el texto que se va a mover es que por netodo .StartDrag() que mueva el view(usando el dragevent).
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    button.StartDragAndDrop(data, shadowBuilder, button, 0);
                }
                else
                {
#pragma warning disable CS0618 // StartDrag is deprecated but being used for backwards compatibility.
                    button.StartDrag(data, shadowBuilder, button, 0);
#pragma warning restore CS0618 // StartDrag is deprecated but being used for backwards compatibility.
                }

                button.Visibility = ViewStates.Invisible;
                parentView.SetBackgroundResource(Resource.Drawable.CustomOutboundDash);
                // The starting index is found by text; this relies on codes being unique.
                fromIndex = codes.IndexOf(((Button)button).Text);

            }
            else if (e.Event.Action == MotionEventActions.Up)
            {
                button.Visibility = ViewStates.Visible;
            }
        }

        void layout_Drag(object sender, View.DragEventArgs e)
        {
            // Drags that do not come from this grid's buttons carry no local state and are
            // ignored.
            var draggedView = (View)e.Event.LocalState;
            if (draggedView == null) return;
            var draggedViewParent = (ViewGroup)draggedView.Parent;
            var layout = (LinearLayout)sender;
            if (e.Event.Action == DragAction.Entered)
            {
                // Each time the drag enters another cell, the dragged wrapper is moved to that
                // cell's index, and codes is reordered the same way, so the two stay in step.
                if (draggedViewParent != layout)
                {
                    toIndex = codes.IndexOf(((Button)((ViewGroup)layout).GetChildAt(0)).Text);

                    RemoveViewAt(fromIndex);
                    AddView(draggedViewParent, toIndex);

                    String item1 = codes[fromIndex];
                    codes.RemoveAt(fromIndex);
                    codes.Insert(toIndex, item1);

                    // The item now sits at toIndex, so the next move starts from there.
                    fromIndex = toIndex;
                }
            }
            else if (e.Event.Action == DragAction.Ended)
            {
                draggedView.Visibility = ViewStates.Visible;
                // The dashed outline set on press is replaced when the drag ends.
                draggedViewParent.SetBackgroundResource(Resource.Drawable.CustomInboundDash);
            }
        }

        View dropZone;
        private void OutOfGrid_Drop(object sender, View.DragEventArgs e)
        {
            if (e.Event.Action == DragAction.Drop)
            {
                var button = (Button)(View)e.Event.LocalState;
                String item2 = button.Text;
                // The index is looked up again, since moves during the drag changed it; the view
                // and the code are removed together to keep them in step.
                fromIndex = codes.IndexOf(item2);
                RemoveViewAt(fromIndex);
                codes.RemoveAt(fromIndex);
            }
        }
    }
}
