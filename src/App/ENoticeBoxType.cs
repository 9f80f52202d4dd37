namespace App
{
    /// <summary>
    /// Styles are numbered 0 to 4; NormalType is the zero default.
    /// </summary>
    public enum ENoticeBoxType
    {
        NormalType = 0,             // 默认类型menu_confirm
        SimpleType = 1,             // 简单类型 menu_yes
        NormalRichType = 2,         // 默认带富文本类型类型menu_confirm
        ThreeButtonType = 3,        // 三按钮
        NormalAndNoCloseButtonType = 4, // 带确定按钮没有关闭按钮的类型
    }
}
