/*
 * Provides a settings panel for a horizontal adjustment, where a spinner chooses between an empty
 * entry and plane translation, and a table of origin, translation, rotation and scale inputs is
 * visible only for plane translation. InitConfig copies the public horizontalAdjust into the
 * inputs, and SetConfig validates the inputs and writes a new value back into that same field. The
 * SelectedMethodItem setter uses the spinner and the table, so it only works once FindViews has
 * run, and it finds its index in MethodItems, so InitFields must have filled that list first. Set
 * isEncryption before FindViews runs, because only FindViews reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services;
using App.Services.Utils;

namespace App.Droid.Fragments {
  /// <summary>
  /// 水平平移調整的設定面板實作。
  /// </summary>
  public class CoordSysHorizontalAdjustFragment : AtomV4BaseFragment {
    #region 成員。
    /// <summary>
    /// 索引標籤的項目集合。
    /// </summary>
    private List<string> methodItems = new List<string>();

    /// <summary>
    /// 方法面板的元件。
    /// </summary>
    private Spinner method;

    /// <summary>
    /// 方法的元件。
    /// </summary>
    private ArrayAdapter<string> methodAdapter;

    /// <summary>
    /// 平面平移的元件。
    /// </summary>
    private TableLayout planeTransLayout;

    /// <summary>
    /// 原點北方的元件。
    /// </summary>
    private DistanceEditText originNorthing;

    /// <summary>
    /// 原點東方的元件。
    /// </summary>
    private DistanceEditText originEasting;

    /// <summary>
    /// 北方差量的元件。
    /// </summary>
    private DistanceEditText northingTransform;

    /// <summary>
    /// 東方差量的元件。
    /// </summary>
    private DistanceEditText eastingTransform;

    /// <summary>
    /// 角度差量的元件。
    /// </summary>
    private AngleEditText rotation;

    /// <summary>
    /// 比例差量的元件。
    /// </summary>
    private RangeEditText scale;

    /// <summary>
    /// 目前選取的方法項目顯示。
    /// </summary>
    private string selectedMethodItem;
    #endregion

    #region 屬性。
    /// <summary>
    /// 取得或設定水平平移調整方法。
    /// </summary>
    public HorizontalAdjustment horizontalAdjust = null;

    /// <summary>
    /// 取得或設定索引標籤項目集合。
    /// </summary>
    public List<string> MethodItems {
      get { return methodItems; }
      set { methodItems = value; }
    }

    /// <summary>
    /// 取得選取是否呈現加密。
    /// </summary>
    public bool isEncryption = false;

    /// <summary>
    /// 取得或設定目前選取的索引標籤顯示。
    /// </summary>
    public string SelectedMethodItem {
      get { return selectedMethodItem; }
      set {
        // The stored item and the table visibility change only when SetSpinnerSelection returns
        // true for the index found in MethodItems; otherwise both keep their previous values.
        if (method.SetSpinnerSelection(MethodItems.GetConstIndex<string>(value))) {
          selectedMethodItem = value;
          // Only the plane translation entry shows the table; the empty entry hides it with Gone,
          // so it takes no layout space.
          planeTransLayout.Visibility = selectedMethodItem == Resources.GetString(Resource.String.Atom_CoordSys_Method_Plane_Translation) ? ViewStates.Visible : ViewStates.Gone;
        }
      }
    }
    #endregion

    #region 函式。
    /// <summary>
    /// 路由重建時用來初始化非 UI 之成員。
    /// </summary>
    /// <param name="savedInstanceState">Bundle: 路由重建的狀態集合。</param>
    public override void OnCreate(Bundle savedInstanceState) {
      base.OnCreate(savedInstanceState);
    }

    /// <summary>
    /// 路由重建時初始化呈現此路由頁面，並剖析與放置於類別成員.
    /// </summary>
    /// <param name="inflater">LayoutInflater: 放入layout.xml檔。</param>
    /// <param name="container">ViewGroup: 包含目標parent容器。</param>
    /// <param name="savedInstanceState">Bundle: 路由重建的狀態集合。</param>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
      return base.OnCreateView(inflater, container, savedInstanceState);
    }

    /// <summary>
    /// 路由清除時解構並釋放回收各個被引用的全域物件。
    /// </summary>
    public override void OnDestroy() {
      // Passing false saves the current inputs into horizontalAdjust without alerts or toasts;
      // when validation fails, horizontalAdjust keeps whatever it held before.
      SetConfig(false);

      base.OnDestroy();
    }

    /// <summary>
    /// 初始化呈現此路由頁面的 LayoutInflater 設置並設定參數及置於類別的容器成員中。
    /// </summary>
    /// <param name="container">ViewGroup: 包含目標 parent 容器。</param>
    protected override View Inflat(ViewGroup container) {
      return inflater.Inflate(Resource.Layout.AtomCoordSysHorizontalAdjustLayout, container, false);
    }

    /// <summary>
    /// 初始化呈現此路由面板的全部的元件。
    /// </summary>
    protected override void FindViews() {
      method = view.FindViewById<Spinner>(Resource.Id.customAtomMethodSpinner);
      // The adapter is built over the MethodItems list, which InitFields then fills through
      // CollectionViewAdd.
      methodAdapter = new ArrayAdapter<string>(context, Resource.Layout.SpinnerItemLayout, MethodItems);
      methodAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownLayout);
      method.Adapter = methodAdapter;

      planeTransLayout = view.FindViewById<TableLayout>(Resource.Id.atomCoordSysHAPlaneTransLayout);
      originNorthing = view.FindViewById<DistanceEditText>(Resource.Id.atomCoordSysHAOriginNTextView);
      originEasting = view.FindViewById<DistanceEditText>(Resource.Id.atomCoordSysHAOriginETextView);
      northingTransform = view.FindViewById<DistanceEditText>(Resource.Id.atomCoordSysHATransNTextView);
      eastingTransform = view.FindViewById<DistanceEditText>(Resource.Id.atomCoordSysHATransETextView);
      rotation = view.FindViewById<AngleEditText>(Resource.Id.atomCoordSysHARotationATextView);
      scale = view.FindViewById<RangeEditText>(Resource.Id.atomCoordSysHAScaleTextView);

      // OR-ing in the password variation masks all six numeric inputs while keeping their other
      // input-type flags.
      if (isEncryption) {
        originNorthing.InputType |= InputTypes.TextVariationPassword;
        originEasting.InputType |= InputTypes.TextVariationPassword;
        northingTransform.InputType |= InputTypes.TextVariationPassword;
        eastingTransform.InputType |= InputTypes.TextVariationPassword;
        rotation.InputType |= InputTypes.TextVariationPassword;
        scale.InputType |= InputTypes.TextVariationPassword;
      }
    }

    /// <summary>
    /// 初始化呈現此路由面板全部的資料成員。
    /// </summary>
    protected override void InitFields() {
      MethodItems.CollectionViewClear<string>(methodAdapter);
      // The empty entry at index 0 stands for "no adjustment"; SetConfig turns an empty selection
      // into HorizontalAdjustment.None.
      MethodItems.CollectionViewAdd<string>(methodAdapter, string.Empty); // 要保留在最上面的空白文字
      MethodItems.CollectionViewAdd<string>(methodAdapter, Resources.GetString(Resource.String.Atom_CoordSys_Method_Plane_Translation));
    }

    /// <summary>
    /// 初始化呈現此路由面板全部的特性。
    /// </summary>
    protected override void InitConfig() {
      try {
        if (horizontalAdjust != null) {
          // Only a Plane adjustment fills the inputs; any other type, or a null value, selects the
          // empty entry, which hides the table.
          if (horizontalAdjust.Type.Equals(HorizontalAdjustmentTypes.Plane)) {
            SelectedMethodItem = Resources.GetString(Resource.String.Atom_CoordSys_Method_Plane_Translation);
            originNorthing.DistanceText = horizontalAdjust.OriginNorth.ToString(CultureInfo.InvariantCulture);
            originEasting.DistanceText = horizontalAdjust.OriginEast.ToString(CultureInfo.InvariantCulture);
            northingTransform.DistanceText = horizontalAdjust.TranslationNorth.ToString(CultureInfo.InvariantCulture);
            eastingTransform.DistanceText = horizontalAdjust.TranslationEast.ToString(CultureInfo.InvariantCulture);
            // Rotation is held in radians but shown in degrees, for example a rotation of π/2 is
            // shown as 90; SetConfig converts back through a Degree to Radian cast.
            rotation.AngleText = Radian.ToDegree(horizontalAdjust.Rotation.Value).ToString(CultureInfo.InvariantCulture);
            // A NaN scale factor leaves the scale input as it was instead of showing NaN.
            if (!Double.IsNaN(horizontalAdjust.ScaleFactor)) {
            scale.RangeText = horizontalAdjust.ScaleFactor.ToString(CultureInfo.InvariantCulture);
            }
          }
          else {
            SelectedMethodItem = string.Empty; // 空白文字
          }
        }
        else {
          SelectedMethodItem = string.Empty;
        }
      }
      catch (Exception e) {
        // Any failure while filling the inputs is only logged, so the panel may stay partly
        // filled.
        this.Logger().Error(e.ToString());
      }
    }

    /// <summary>
    /// 初始化呈現此路由面板全部的事件。
    /// </summary>
    protected override void InitViews() {
      // Only user-driven selections reach the setter; see the Tag check in the handler.
      method.ItemSelected += transMethod_ItemSelected;
    }

    /// <summary>
    /// 解除此路由面板全部的事件。
    /// </summary>
    protected override void DestroyEvents() {
    }

    /// <summary>
    /// 解除此路由面板全部的成員物件參考。
    /// </summary>
    protected override void DestroyObjects() {
    }

    /// <summary>
    /// 方法下拉選單的項目被選取的事件。
    /// </summary>
    /// <param name="sender">object: 來自元件之物件。</param>
    /// <param name="e">Android.Widget.AdapterView.ItemSelectedEventArgs: 事件參數。</param>
    private void transMethod_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e) {
      // 若不相等則表示是使用者自行切換，否則代表程式自行切換
      if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null) {
        // Runs only when the spinner's Tag differs from the chosen position, which the code treats
        // as a user switch; for example, with Tag 0 and the user choosing position 1, the plane
        // translation entry is selected and the table appears.
        SelectedMethodItem = MethodItems[e.Position];
      }
    }

    /// <summary>
    /// 擷取存在的水平平移調整方法設置。
    /// </summary>
    /// <param name="warning">bool: 設為false時，表示僅需做存在測試，false時方法設置如為空時不應該提醒使用者</param>
    /// <returns>bool: 成功(true), 格式錯誤(false)。</returns>
    public override bool SetConfig(bool warning) {
      try {
        // With nothing selected, the panel counts as valid with no adjustment, and the inputs are
        // not checked at all.
        if (SelectedMethodItem == string.Empty) {
          horizontalAdjust = HorizontalAdjustment.None;
          return true;
        }

        // All six inputs must hold a number; a blank, whitespace or NaN text in any one of them
        // rejects the whole setting.
        if (originNorthing.DistanceText.IsNullWhiteSpaceOrNaN() || originEasting.DistanceText.IsNullWhiteSpaceOrNaN() ||
            northingTransform.DistanceText.IsNullWhiteSpaceOrNaN() || eastingTransform.DistanceText.IsNullWhiteSpaceOrNaN() ||
            rotation.AngleText.IsNullWhiteSpaceOrNaN() || scale.RangeText.IsNullWhiteSpaceOrNaN()) {
          // The alert appears only when warning is true; with false, only the result reports the
          // problem.
          if (warning) {
            BasePopupMethods.AlertOK(context, Resource.String.Main_Popup_Format_Error);
          }
          return false;
        }

        var s = scale.RangeText.DoubleParse();
        // Scale must lie in the closed range 0 to 100: 0, 1.0002 and 100 pass, while -0.5 and 150
        // are rejected.
        if (s.CompareTo(0) < 0 || s.CompareTo(100) > 0) {
          if (warning) {
            context.ShowNameOutOfRangeToast(Resources.GetString(Resource.String.Atom_CoordSys_Setting_Scale), 0, 100, true, true);
          }
          return false;
        }

        // horizontalAdjust is replaced only here or by None above, so every rejected path leaves
        // the previous value in place.
        horizontalAdjust = new HorizontalAdjustment(originNorthing.DistanceText.DoubleParse(), originEasting.DistanceText.DoubleParse(),
                                                    northingTransform.DistanceText.DoubleParse(), eastingTransform.DistanceText.DoubleParse(),
                                                    (Radian)new Degree(rotation.AngleText.DoubleParse()), scale.RangeText.DoubleParse());
        return true;
      }
      catch (Exception e) {
        // An exception, for example from a parse, is logged and reported as false without any
        // alert, even when warning is true.
        this.Logger().Error(e.ToString());
        return false;
      }
    }
    #endregion
  }
}
