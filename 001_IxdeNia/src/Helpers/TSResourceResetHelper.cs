using System;
using System.Windows;
using System.Windows.Media;
using IxdeNia.Helpers.Context;

namespace IxdeNia.Helpers
{
	/// <summary>
	/// 业务控件对象资源加载管理类实例化类
	/// </summary>
	public class TSResourceResetHelper
	{
		/// <summary>
		/// 展示界面时促销信息
		/// </summary>
		internal static object OrderPriceWinBanner { get; private set; } = null;
		/// <summary>
		/// 标题栏图标
		/// </summary>
		internal static ImageSource WinBannerIoc { get; private set; } = null;
		/// <summary>
		/// 字体
		/// </summary>
		internal static FontFamily WinFontFamily { get; private set; } = new FontFamily("Microsoft YaHei UI");
		/// <summary>
		/// 界面边角圆角大小半径
		/// </summary>
		internal static CornerRadius WinCornerRadius { get; private set; } = new CornerRadius(5);
		/// <summary>
		/// 输入框边角圆角大小半径
		/// </summary>
		internal static CornerRadius TextboBoxCornerRadius { get; private set; } = new CornerRadius(5);
		/// <summary>
		/// 按钮边角圆角大小半径
		/// </summary>
		internal static CornerRadius ButtonCornerRadius { get; private set; } = new CornerRadius(5);
		/// <summary>
		/// 标题栏高度
		/// </summary>
		internal static double TitleHeight { get; private set; } = 44;

		/// <summary>
		/// 旧产品pid最小值
		/// </summary>
		/// <param name="minpid"></param>
		public static void SetProductMinPid(int minpid)
		{
			// The analytics first-start flag is reset before the new minimum product ID is
			// applied, so the data rebuilt by InitData is paired with a fresh first-start state.
			ResetAnalyticsFirstOpen();
			// The minimum is stored before InitData is called, so any read of ProductMinPid inside
			// InitData sees the new value and not the previous one.
			AidedBase.ProductMinPid = minpid;
			AidedBase.InitData();
		}
		/// <summary>
		/// GA数据重置
		/// </summary>
		internal static void ResetAnalyticsFirstOpen()
		{
			// Failures are only logged and never reach the caller, so SetProductMinPid always goes
			// on to apply the new minimum.
			try
			{
				// Setting this back to true makes the next analytics start count as a first start
				// again.
				GAHelpers._isFirstStrat = true;

			}
			catch (Exception ex)
			{
				// LogProt is null-checked, so with no logger set the exception is dropped without
				// any trace.
				AidedBase.LogProt?.Error("ResetAnalyticsFirstOpen：", ex);
			}
		}
		/// <summary>
		/// 展示界面时促销信息
		/// </summary>
		/// <param name="banner"></param>
		public static void SetOrderPriceWinBanner(object banner)
		{
			// Any object is accepted and stored as it is. Passing null clears the banner.
			OrderPriceWinBanner = banner;
		}
		/// <summary>
		/// 标题栏图标
		/// </summary>
		/// <param name="banner"></param>
		public static void SetWinBannerIoc(ImageSource banner)
		{
			// Passing null clears the title bar icon. Nothing else is checked here.
			WinBannerIoc = banner;
		}
		/// <summary>
		/// 字体设置
		/// </summary>
		/// <param name="family"></param>
		public static void SetFontFamily(FontFamily family)
		{
			// Null is accepted. SetWinFontFamily then leaves each window's own font unchanged.
			WinFontFamily = family;
		}
		/// <summary>
		/// 字体设置
		/// </summary>
		/// <param name="win"></param>
		internal static void SetWinFontFamily(Window win)
		{
			// This null check keeps the window's current font when the host has cleared the
			// family.
			if (WinFontFamily != null)
			{
				win.FontFamily = WinFontFamily;
			}
		}
		/// <summary>
		/// 界面边角圆角大小半径
		/// </summary>
		/// <param name="radius">radius：厘米（5）方角 (12)</param>
		internal static void SetWinCornerRadius(CornerRadius radius)
		{
			WinCornerRadius = radius;
		}
		/// <summary>
		/// 输入框边角圆角大小半径
		/// </summary>
		/// <param name="radius">radius：厘米（5）方角 (12)</param>

		internal static void SetTextboBoxCornerRadius(CornerRadius radius)
		{
			TextboBoxCornerRadius = radius;
		}
		/// <summary>
		/// 按钮边角圆角大小半径
		/// </summary>
		/// <param name="radius">radius：厘米（5）方角 (12)</param>
		internal static void SetButtonCornerRadius(CornerRadius radius)
		{
			ButtonCornerRadius = radius;
		}
		/// <summary>
		/// 标题栏高度
		/// </summary>
		/// <param name="height"></param>
		internal static void SetTitleHeight(double height)
		{
			TitleHeight = height;
		}

		/// <summary>
		/// 修改对比pro产品名称
		/// </summary>
		/// <param name="name">修改名称</param>
		internal static void SetProProductName(string name = "Peldabex")
		{
			// With no argument, the default name is written to the resource.
			AidedBase.ResetResource("RalvoTraPurchase_ProProductName", name);
		}
		/// <summary>
		/// 设置组合订单选中首次是否展示前三选中（一键解锁）
		/// </summary>
		/// <param name="bo">传字符串类型</param>
		internal static void SetComboCheckedStye(string bo)
		{
			// bool.TryParse accepts "true" or "false" in any letter case and with surrounding
			// whitespace. Null or any other text leaves the previous ComboIsCheckedType unchanged.
			if (bool.TryParse(bo, out bool result))
			{
				AidedBase.ComboIsCheckedType = result;
			}
		}
		/// <summary>
		/// 设置是否默认勾选接收最新消息 （用到ga分析）bo - true |false 
		/// </summary>
		/// <param name="bo">传字符串类型</param>
		internal static void SetIsAcceptTerms(string bo)
		{
			// Unparsable input, including null, keeps the current AcceptTerms value and does not
			// reset it to false.
			if (bool.TryParse(bo, out bool result))
			{
				AidedBase.AcceptTerms = result;
			}
		} /// <summary>
		  /// 强调色重置
		  /// </summary>
		  /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetAccentcolor(string color)
		{
			// One accent colour is written to every key below as well. Calling this after any of
			// the individual setters for those keys overwrites their values, so call it first when
			// both are used.
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_Accentcolor", parsedColor);



			// Start and End get the same value, so the checked order background becomes a flat
			// colour until the two gradient ends are set separately.
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackCheckedColorStart", parsedColor);
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackCheckedColorEnd", parsedColor);
			//复选框背景色
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckBoxBackColor", parsedColor);
			// Setborder 圆
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackColorStart", AidedBase.ColorAddTransparency(parsedColor, "05"));
			// SetOrderBorderBackColorOne and SetOrderBorderBackColorTwo write these same two keys,
			// so whichever call runs last wins.
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackColorEnd", AidedBase.ColorAddTransparency(parsedColor, "0A"));
			//价格列表背景边框选中阴影色色
			AidedBase.ResetResource("RalvoTraPurchase_OrderProjectionColor", parsedColor);


			//组合订单弹出框 提交按钮背景色
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextBackColorStart", parsedColor);
			// Both ends of the combo submit button gradient get the same colour. A later
			// SetComboSubmitBtnTextBackColorStart or End call can turn it back into a gradient.
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextBackColorEnd", parsedColor);

			//错误弹出框 关闭按钮
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackRightBtnColorStart", parsedColor);
			// Only the right-hand button of the error dialog follows the accent colour. The
			// left-hand button keeps its own Start and End keys.
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackRightBtnColorEnd", parsedColor);

		}
		/// <summary>
		/// 强调背景色重置
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetAccentBackcolor(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_AccentBackcolor", parsedColor);

		}
		/// <summary>
		/// 强调色2重置
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetAccentcolorTwo(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_AccentcolorTwo", parsedColor);


		}
		/// <summary>
		/// 错误提示语色重置
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetErrorPrompt(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_ErrorPrompt", parsedColor);

		}
		/// <summary>
		/// 成功提示语色重置
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetSuccesPrompt(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_SuccesPrompt", parsedColor);

		}
		/// <summary>
		/// 一级文字颜色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOneLevelText(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OneLevelText", parsedColor);

		}
		/// <summary>
		/// 二级文字颜色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetTwoLevelText(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_TwoLevelText", parsedColor);

		}
		/// <summary>
		/// 小字体图标文字颜色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetPromptAndIocn(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_PromptAndIocn", parsedColor);

		}
		/// <summary>
		/// 输入框背景色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetBackgroundGreyVital(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_BackgroundGreyVital", parsedColor);

		}
		/// <summary>
		/// 非订单区块背景色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetBackgroundGrey(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_BackgroundGrey", parsedColor);

		}
		/// <summary>
		/// 标题栏字体颜色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetWinTilteColor(string color)
		{
			// This key and the other GetColorBrush keys store the result of GetColorBrush, while
			// the GetStrColor keys store GetStrColor's result. Keep each key on the same helper so
			// the stored value type does not change under the views that use it.
			var brush = AidedBase.GetColorBrush(color);
			AidedBase.ResetResource("RalvoTraPurchase_WinTilteColor", brush);

		}
		/// <summary>
		/// 最外层边框颜色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetWinBorderBrush(string color)
		{
			var brush = AidedBase.GetColorBrush(color);
			AidedBase.ResetResource("RalvoTraPurchase_WinBorderBrush", brush);

		}
		/// <summary>
		/// 主背景色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetWinBackGround(string color)
		{
			var brush = AidedBase.GetColorBrush(color);
			AidedBase.ResetResource("RalvoTraPurchase_WinBackGround", brush);

		}/// <summary>
		 /// 关闭按钮色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetCloseColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CloseColor", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 关闭按钮色悬浮
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetCloseFouscColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CloseFouscColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 关闭按钮色不可选中
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetCloseDisableColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CloseDisableColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 订单页订单边框色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderBorderColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderBorderColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 订单页订单边框选中
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderBorderCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderBorderCheckedColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 订单列背景色 Start
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderContentBackColorStart(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackColorStart", parsedColor);

		}/// <summary>
		 /// 订单列背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderContentBackColorEnd(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackColorEnd", parsedColor);

		}
		/// <summary>
		/// 订单列背景色 选中状态 Start
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderContentBackCheckedColorStart(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			// This key is also written by SetAccentcolor, so the later call decides the colour.
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackCheckedColorStart", parsedColor);

		}
		/// <summary>
		/// 订单列背景色 选中状态 End
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderContentBackCheckedColorEnd(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderContentBackCheckedColorEnd", parsedColor);

		}
		/// <summary>
		/// 推荐标签最小半径背景色 Start
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderRecommendLabelMinRadiuColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendLabelMinRadiuColor", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 推荐标签最小半径背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderRecommendLabelMinRadiuIsCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendLabelMinIsCheckedRadiuColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 价格列表 复选框背景色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderCheckBoxBackColor(string color)
		{
			// The accent colour setter also writes this key, so the later of the two calls decides
			// the checkbox background.
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckBoxBackColor", AidedBase.GetStrColor(color));

		}
		/// <summary>
		/// 圆外圈背景色 Start
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderBorderBackColorOne(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			// This key is also written by SetAccentcolor, with added transparency. The later call
			// wins.
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackColorStart", parsedColor);

		}/// <summary>
		 /// 圆外圈背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderBorderBackColorTwo(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackColorEnd", parsedColor);

		}
		/// <summary>
		/// 圆外圈背景色 选中状态 Start
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderBorderBackCheckedColorOne(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackCheckedColorStart", parsedColor);

		}
		/// <summary>
		/// 圆外圈背景色 选中状态 End
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderBorderBackCheckedColorTwo(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_OrderGreatCircleBackCheckedColorEnd", parsedColor);

		}
		/// <summary>
		/// 订单列背景边框阴影色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderBorderBackColorThree(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderBorderBackColorThree", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 订单列背景边框 选中状态 阴影色	
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderBorderBackCheckedColorThree(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderBorderBackCheckedColorThree", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 价格列表背景边框选中阴影色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderProjectionColor(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			// This key is also written by SetAccentcolor. Call this setter afterwards to give the
			// shadow its own colour.
			AidedBase.ResetResource("RalvoTraPurchase_OrderProjectionColor", parsedColor);

		}/// <summary>
		 /// 订单列选中图标
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderCheckedIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckedIocColor", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 订单列选中图标
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderCheckedIocColorTwo(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckedIocColorTwo", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 订单列选中图标背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderCheckedIocBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckedIocBackColor", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 订单列选中图标背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderCheckedIocBackColorTwo(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderCheckedIocBackColorTwo", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 订单列推荐标签背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderRecommendLabelColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendLabelColor", AidedBase.GetColorBrush(color));

		}/// <summary>
		 /// 订单列推荐标签字体色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetOrderRecommendLabelTitleColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendLabelTitleColor", AidedBase.GetColorBrush(color));

		}
		/// <summary>
		/// 订单列折扣字体色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderRecommendTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列折扣字体色 选中
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderRecommendTextCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderRecommendTextCheckedColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列新价格字体色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderNewPriceTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderNewPriceTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列新价格字体色 选中
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderNewPriceTextCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderNewPriceTextCheckedColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列/月字体色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderFollowMonthTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderFollowMonthTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列/月字体色 选中
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderFollowMonthTextCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderFollowMonthTextCheckedColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列详情背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailBackColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列详情背景色选中
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailBackCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailBackCheckedColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列详情左右标题色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailLeftRightColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailLeftRightColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列详情左右内容背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailLeftRightIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailLeftRightIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单打开详情背景遮罩色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboLeftRightMaskColor(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_ComboLeftRightMaskColor", parsedColor);
		}/// <summary>
		 /// 订单列左右切换色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailPageColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailPageColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 订单列左右切换选中色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetOrderDetailPageCheckedColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_OrderDetailPageCheckedColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 手机输入框背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboTextBoxPhoneBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboTextBoxPhoneBackColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 手机输入框边框色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboTextBoxPhoneBrushColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboTextBoxPhoneBrushColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 手机输入框 提示文字颜色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboTextBoxPhoneTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboTextBoxPhoneTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 手机输入框 获取焦点边框色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboTextBoxPhoneFouseColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboTextBoxPhoneFouseColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 手机输入框 输入错误或未输入时边框色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetComboTextBoxPhoneErrorColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboTextBoxPhoneErrorColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		/// 组合订单弹出框 验证码旁提示语色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboVerifyCodeColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboVerifyCodeColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 提交按钮 文字色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboSubmitBtnTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 提交按钮 背景色 Start
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboSubmitBtnTextBackColorStart(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			// This key is also written by SetAccentcolor. Call this afterwards for a distinct
			// Start colour.
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextBackColorStart", parsedColor);
		}/// <summary>
		 /// 组合订单弹出框 提交按钮 背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboSubmitBtnTextBackColorEnd(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextBackColorEnd", parsedColor);
		}/// <summary>
		 /// 组合订单弹出框 提交按钮 获取焦点背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboSubmitBtnTextFouseColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextFouseColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 组合订单弹出框 提交按钮 前面icon色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboSubmitBtnTextIocColor(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_ComboSubmitBtnTextIocColor", parsedColor);
		}/// <summary>
		 /// 组合订单弹出框 支持透明度超链接文字色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetComboHyperlinkColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ComboHyperlinkColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 初始页面底部辅助亮点颜色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetWinButtomAidedTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_WinButtomAidedTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// Toast提示框 前方图标Problem色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetWinToastErrorIocBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_WinToastIocBackColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 错误弹出框 文字色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageTextLeftBtnColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_MassageTextLeftBtnColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 错误弹出框 文字色 左边按钮
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageTextRightBtnColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_MassageTextRightBtnColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 错误弹出框 文字色 左边按钮 背景色 Start
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageBackLeftBtnColorStart(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackLeftBtnColorStart", parsedColor);
		}/// <summary>
		 /// 错误弹出框 文字色 左边按钮 背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageBackLeftBtnColorEnd(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackLeftBtnColorEnd", parsedColor);
		}/// <summary>
		 /// 错误弹出框 文字色 右边按钮 背景色 Start
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageBackRightBtnColorStart(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			// The Start and End keys of the right-hand button are also written by SetAccentcolor.
			// Set them afterwards to override it.
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackRightBtnColorStart", parsedColor);
		}/// <summary>
		 /// 错误弹出框 文字色 右边按钮 背景色 End
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetMassageBackRightBtnColorEnd(string color)
		{
			var parsedColor = AidedBase.GetStrColor(color);
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackRightBtnColorEnd", parsedColor);
		}/// <summary>
		 /// 错误弹出框 文字色 左边按钮 获取焦点
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageTextFouseLeftBtnColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_MassageTextFouseLeftBtnColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 错误弹出框 文字色 右边按钮 获取焦点
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageBackFouseRightBtnColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackFouseRightBtnColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// 错误弹出框 文字色 右边按钮 icoc
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetMassageBackIsOutBuyIocnColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_MassageBackIsOutBuyIocnColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		/// pay 组合订单数据背景色色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>

		internal static void SetPayComboDataBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboDataBackColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  pay 组合订单数据返回icoc色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboReturnIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboReturnIocColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		/// pay 组合订单数据返回icoc 获取焦点色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboReturnIocFouseColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboReturnIocFouseColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// pay 组合订单数据返回遮罩色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboWinMaskColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboWinMaskColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// pay 组合订单数据二维码 字样icoc色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboQRcodeIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboQRcodeIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 /// pay 组合订单数据二维码 失效色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboQRcodeMaskColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboQRcodeMaskColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  pay 组合订单数据二维码 失效背景色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboQRcodeMaskBackIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboQRcodeMaskBackIocColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  pay 组合订单数据二维码 失效icoc色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetPayComboQRcodeMaskIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_PayComboQRcodeMaskIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面 正在
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationLoadingIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationLoadingIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面 正在字
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationLoadingTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationLoadingTextColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面 成功 
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationSuccesIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationSuccesIocColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		/// 激活 页面 成功字
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationSuccesTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationSuccesTextColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面 失败
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationFailedIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationFailedIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面 失败字
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationFailedTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationFailedTextColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面 复制 成功
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetCopySuccesIocColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CopySuccesIocColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面 复制 成功框
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetCopySuccesBackGroundColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CopySuccesBackGroundColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面 复制 成功框边框
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetCopySuccesBorderInnyColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CopySuccesBorderInnyColor", AidedBase.GetStrColor(color));
		}/// <summary>
		 ///  激活 页面 复制 成功框文本
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetCopySuccesTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_CopySuccesTextColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面 订单按钮边框色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationPageOrderBorderColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationPageOrderBorderColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面 订单按钮背景色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationPageOrderBackColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationPageOrderBackColor", AidedBase.GetColorBrush(color));
		}
		/// <summary>
		///  激活 页面  账户输入框文字色
		/// </summary>
		/// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationPageRegisterEmailTextColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationPageRegisterEmailTextColor", AidedBase.GetColorBrush(color));
		}/// <summary>
		 ///  激活 页面  激活码输入框文字色
		 /// </summary>
		 /// <param name="color">格式为字符串 HEXCOLOR</param>
		internal static void SetActivationPageRegisterCodeTexColor(string color)
		{
			AidedBase.ResetResource("RalvoTraPurchase_ActivationPageRegisterCodeTexColor", AidedBase.GetColorBrush(color));
		}
	}
}
