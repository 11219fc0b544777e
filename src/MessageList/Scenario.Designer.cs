namespace JewelryMaster.MessageList
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Scenario
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Scenario()
        {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JewelryMaster.MessageList.Scenario", typeof(Scenario).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string Hard_Main01_Common
        {
            get { return ResourceManager.GetString("Hard_Main01_Common", resourceCulture); }
        }
        
        internal static string Hard_Main02_Bad
        {
            get { return ResourceManager.GetString("Hard_Main02_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main02_Good
        {
            get { return ResourceManager.GetString("Hard_Main02_Good", resourceCulture); }
        }
        
        internal static string Hard_Main02_Normal
        {
            get { return ResourceManager.GetString("Hard_Main02_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main03_Bad
        {
            get { return ResourceManager.GetString("Hard_Main03_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main03_Good
        {
            get { return ResourceManager.GetString("Hard_Main03_Good", resourceCulture); }
        }
        
        internal static string Hard_Main03_Normal
        {
            get { return ResourceManager.GetString("Hard_Main03_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main04_Bad
        {
            get { return ResourceManager.GetString("Hard_Main04_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main04_Good
        {
            get { return ResourceManager.GetString("Hard_Main04_Good", resourceCulture); }
        }
        
        internal static string Hard_Main04_Normal
        {
            get { return ResourceManager.GetString("Hard_Main04_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main05_Common
        {
            get { return ResourceManager.GetString("Hard_Main05_Common", resourceCulture); }
        }
        
        internal static string Hard_Main05_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main05_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main06_Bad
        {
            get { return ResourceManager.GetString("Hard_Main06_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main06_Good
        {
            get { return ResourceManager.GetString("Hard_Main06_Good", resourceCulture); }
        }
        
        internal static string Hard_Main06_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main06_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main06_Normal
        {
            get { return ResourceManager.GetString("Hard_Main06_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main07_Bad
        {
            get { return ResourceManager.GetString("Hard_Main07_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main07_Good
        {
            get { return ResourceManager.GetString("Hard_Main07_Good", resourceCulture); }
        }
        
        internal static string Hard_Main07_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main07_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main07_Normal
        {
            get { return ResourceManager.GetString("Hard_Main07_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main08_Common
        {
            get { return ResourceManager.GetString("Hard_Main08_Common", resourceCulture); }
        }
        
        internal static string Hard_Main08_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main08_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main09_Bad
        {
            get { return ResourceManager.GetString("Hard_Main09_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main09_Good
        {
            get { return ResourceManager.GetString("Hard_Main09_Good", resourceCulture); }
        }
        
        internal static string Hard_Main09_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main09_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main09_Normal
        {
            get { return ResourceManager.GetString("Hard_Main09_Normal", resourceCulture); }
        }
        
        internal static string Hard_Main10_Common
        {
            get { return ResourceManager.GetString("Hard_Main10_Common", resourceCulture); }
        }
        
        internal static string Hard_Main10_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main10_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main11_Bad
        {
            get { return ResourceManager.GetString("Hard_Main11_Bad", resourceCulture); }
        }
        
        internal static string Hard_Main11_Good
        {
            get { return ResourceManager.GetString("Hard_Main11_Good", resourceCulture); }
        }
        
        internal static string Hard_Main11_Hidden
        {
            get { return ResourceManager.GetString("Hard_Main11_Hidden", resourceCulture); }
        }
        
        internal static string Hard_Main11_Normal
        {
            get { return ResourceManager.GetString("Hard_Main11_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA01_Common
        {
            get { return ResourceManager.GetString("Hard_SubA01_Common", resourceCulture); }
        }
        
        internal static string Hard_SubA02_Common
        {
            get { return ResourceManager.GetString("Hard_SubA02_Common", resourceCulture); }
        }
        
        internal static string Hard_SubA03_Common
        {
            get { return ResourceManager.GetString("Hard_SubA03_Common", resourceCulture); }
        }
        
        internal static string Hard_SubA04_Good
        {
            get { return ResourceManager.GetString("Hard_SubA04_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA04_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA04_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA05_Good
        {
            get { return ResourceManager.GetString("Hard_SubA05_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA05_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA05_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA06_Good
        {
            get { return ResourceManager.GetString("Hard_SubA06_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA06_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA06_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA07_Common
        {
            get { return ResourceManager.GetString("Hard_SubA07_Common", resourceCulture); }
        }
        
        internal static string Hard_SubA08_Good
        {
            get { return ResourceManager.GetString("Hard_SubA08_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA08_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA08_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA09_Good
        {
            get { return ResourceManager.GetString("Hard_SubA09_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA09_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA09_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubA10_Common
        {
            get { return ResourceManager.GetString("Hard_SubA10_Common", resourceCulture); }
        }
        
        internal static string Hard_SubA11_Good
        {
            get { return ResourceManager.GetString("Hard_SubA11_Good", resourceCulture); }
        }
        
        internal static string Hard_SubA11_Normal
        {
            get { return ResourceManager.GetString("Hard_SubA11_Normal", resourceCulture); }
        }
        
        internal static string Hard_SubB01_Common
        {
            get { return ResourceManager.GetString("Hard_SubB01_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB02_Common
        {
            get { return ResourceManager.GetString("Hard_SubB02_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB03_Common
        {
            get { return ResourceManager.GetString("Hard_SubB03_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB04_Common
        {
            get { return ResourceManager.GetString("Hard_SubB04_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB05_Common
        {
            get { return ResourceManager.GetString("Hard_SubB05_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB06_Common
        {
            get { return ResourceManager.GetString("Hard_SubB06_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB07_Common
        {
            get { return ResourceManager.GetString("Hard_SubB07_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB08_Common
        {
            get { return ResourceManager.GetString("Hard_SubB08_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB09_Common
        {
            get { return ResourceManager.GetString("Hard_SubB09_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB10_Common
        {
            get { return ResourceManager.GetString("Hard_SubB10_Common", resourceCulture); }
        }
        
        internal static string Hard_SubB11_Common
        {
            get { return ResourceManager.GetString("Hard_SubB11_Common", resourceCulture); }
        }
    }
}
