namespace GALSATOR.ET.UM.UM001.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALSATOR.ET.UM.UM001.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Icon _512_512_2x_png {
            get {
                object obj = ResourceManager.GetObject("_512_512_2x_png", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap asannet {
            get {
                object obj = ResourceManager.GetObject("asannet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap auto_login_off {
            get {
                object obj = ResourceManager.GetObject("auto_login_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap auto_login_on {
            get {
                object obj = ResourceManager.GetObject("auto_login_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bg_top_tools {
            get {
                object obj = ResourceManager.GetObject("bg_top_tools", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_close {
            get {
                object obj = ResourceManager.GetObject("btn_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_login {
            get {
                object obj = ResourceManager.GetObject("btn_login", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream call_msg {
            get {
                return ResourceManager.GetStream("call_msg", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap dot {
            get {
                object obj = ResourceManager.GetObject("dot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_01_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_01_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_02_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_02_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_03_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_03_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_04_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_04_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_05_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_05_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_06_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_06_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_07_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_07_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_08_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_08_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_09_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_09_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_10_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_10_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_11_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_11_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_12_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_12_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_13_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_13_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_14_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_14_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_15_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_15_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_16_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_16_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_17_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_17_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_18_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_18_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_19_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_19_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_20_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_20_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_21_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_21_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_22_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_22_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_23_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_23_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_24_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_24_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_25_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_25_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_26_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_26_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_27_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_27_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_28_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_28_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type1_29_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type1_29_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_01_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_01_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_02_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_02_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_03_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_03_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_04_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_04_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_05_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_05_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_06_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_06_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_07_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_07_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_08_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_08_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_09_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_09_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_10_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_10_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_11_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_11_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_12_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_12_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_13_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_13_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_14_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_14_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_15_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_15_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_16_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_16_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_17_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_17_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_18_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_18_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_19_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_19_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_20_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_20_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_21_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_21_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_22_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_22_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_23_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_23_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_24_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_24_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_25_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_25_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_26_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_26_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_27_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_27_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_28_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_28_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_29_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_29_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_30_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_30_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_31_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_31_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_32_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_32_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap emoticon_type2_33_s {
            get {
                object obj = ResourceManager.GetObject("emoticon_type2_33_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_alarm {
            get {
                object obj = ResourceManager.GetObject("ico_comm_alarm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_call {
            get {
                object obj = ResourceManager.GetObject("ico_comm_call", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_emoticon {
            get {
                object obj = ResourceManager.GetObject("ico_comm_emoticon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_file {
            get {
                object obj = ResourceManager.GetObject("ico_comm_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_menu {
            get {
                object obj = ResourceManager.GetObject("ico_comm_menu", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_mike_kr {
            get {
                object obj = ResourceManager.GetObject("ico_comm_mike_kr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_mike_receive {
            get {
                object obj = ResourceManager.GetObject("ico_comm_mike_receive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_mike_send {
            get {
                object obj = ResourceManager.GetObject("ico_comm_mike_send", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_reservation {
            get {
                object obj = ResourceManager.GetObject("ico_comm_reservation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_sound {
            get {
                object obj = ResourceManager.GetObject("ico_comm_sound", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_talking_flag {
            get {
                object obj = ResourceManager.GetObject("ico_comm_talking_flag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_text {
            get {
                object obj = ResourceManager.GetObject("ico_comm_text", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_comm_voice {
            get {
                object obj = ResourceManager.GetObject("ico_comm_voice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_cubby_call {
            get {
                object obj = ResourceManager.GetObject("ico_cubby_call", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_cubby_filter {
            get {
                object obj = ResourceManager.GetObject("ico_cubby_filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_cubby_photo {
            get {
                object obj = ResourceManager.GetObject("ico_cubby_photo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_cubby_picture {
            get {
                object obj = ResourceManager.GetObject("ico_cubby_picture", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_cubby_voice {
            get {
                object obj = ResourceManager.GetObject("ico_cubby_voice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_01_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_01_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_01_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_01_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_02_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_02_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_02_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_02_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_03_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_03_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_03_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_03_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_04_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_04_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_04_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_04_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_05_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_05_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_05_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_05_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_06_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_06_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_06_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_06_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_07_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_07_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_07_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_07_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_08_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_08_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_08_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_08_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_09_nor {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_09_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_icon_09_pres {
            get {
                object obj = ResourceManager.GetObject("ico_group_icon_09_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_group_user {
            get {
                object obj = ResourceManager.GetObject("ico_group_user", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_gw_mail {
            get {
                object obj = ResourceManager.GetObject("ico_gw_mail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_header_alluser_pic {
            get {
                object obj = ResourceManager.GetObject("ico_header_alluser_pic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_header_user_pic {
            get {
                object obj = ResourceManager.GetObject("ico_header_user_pic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_l_hov {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_l_hov", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_l_nor {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_l_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_l_pres {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_l_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_r_hov {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_r_hov", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_r_nor {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_r_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_r_pres {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_r_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_l_hov {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_l_hov", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_l_nor {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_l_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_l_pres {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_l_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_r_disa {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_r_disa", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_r_hov {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_r_hov", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_r_nor {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_r_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_input_calendar_s_r_pres {
            get {
                object obj = ResourceManager.GetObject("ico_input_calendar_s_r_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_crr_fold {
            get {
                object obj = ResourceManager.GetObject("ico_list_crr_fold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_crr_unfold {
            get {
                object obj = ResourceManager.GetObject("ico_list_crr_unfold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_fold {
            get {
                object obj = ResourceManager.GetObject("ico_list_fold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_more_nor {
            get {
                object obj = ResourceManager.GetObject("ico_list_more_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_pic {
            get {
                object obj = ResourceManager.GetObject("ico_list_pic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_pre_more_nor {
            get {
                object obj = ResourceManager.GetObject("ico_list_pre_more_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_list_unfold {
            get {
                object obj = ResourceManager.GetObject("ico_list_unfold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_fold {
            get {
                object obj = ResourceManager.GetObject("ico_login_fold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_inputbox_active {
            get {
                object obj = ResourceManager.GetObject("ico_login_inputbox_active", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_inputbox_id {
            get {
                object obj = ResourceManager.GetObject("ico_login_inputbox_id", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_inputbox_normal {
            get {
                object obj = ResourceManager.GetObject("ico_login_inputbox_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_inputbox_org {
            get {
                object obj = ResourceManager.GetObject("ico_login_inputbox_org", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_inputbox_pw {
            get {
                object obj = ResourceManager.GetObject("ico_login_inputbox_pw", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_la_bg {
            get {
                object obj = ResourceManager.GetObject("ico_login_la_bg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_login_active_btn {
            get {
                object obj = ResourceManager.GetObject("ico_login_login_active_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_login_normal_btn {
            get {
                object obj = ResourceManager.GetObject("ico_login_login_normal_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_pin {
            get {
                object obj = ResourceManager.GetObject("ico_login_pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_login_unfold {
            get {
                object obj = ResourceManager.GetObject("ico_login_unfold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_comm {
            get {
                object obj = ResourceManager.GetObject("ico_menu_comm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_comm_nor {
            get {
                object obj = ResourceManager.GetObject("ico_menu_comm_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_comm_pres {
            get {
                object obj = ResourceManager.GetObject("ico_menu_comm_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_cubby {
            get {
                object obj = ResourceManager.GetObject("ico_menu_cubby", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_cubby_nor {
            get {
                object obj = ResourceManager.GetObject("ico_menu_cubby_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_cubby_pres {
            get {
                object obj = ResourceManager.GetObject("ico_menu_cubby_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_group {
            get {
                object obj = ResourceManager.GetObject("ico_menu_group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_group_nor {
            get {
                object obj = ResourceManager.GetObject("ico_menu_group_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_group_pres {
            get {
                object obj = ResourceManager.GetObject("ico_menu_group_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_mylist {
            get {
                object obj = ResourceManager.GetObject("ico_menu_mylist", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_mylist_nor {
            get {
                object obj = ResourceManager.GetObject("ico_menu_mylist_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_mylist_pres {
            get {
                object obj = ResourceManager.GetObject("ico_menu_mylist_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_organi {
            get {
                object obj = ResourceManager.GetObject("ico_menu_organi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_organi_nor {
            get {
                object obj = ResourceManager.GetObject("ico_menu_organi_nor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_menu_organi_pres {
            get {
                object obj = ResourceManager.GetObject("ico_menu_organi_pres", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_msg_file {
            get {
                object obj = ResourceManager.GetObject("ico_msg_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_nor_search {
            get {
                object obj = ResourceManager.GetObject("ico_nor_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_nor_search_wh {
            get {
                object obj = ResourceManager.GetObject("ico_nor_search_wh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_caution {
            get {
                object obj = ResourceManager.GetObject("ico_popup_caution", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_close_b {
            get {
                object obj = ResourceManager.GetObject("ico_popup_close_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_close_w {
            get {
                object obj = ResourceManager.GetObject("ico_popup_close_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_confirm {
            get {
                object obj = ResourceManager.GetObject("ico_popup_confirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_error {
            get {
                object obj = ResourceManager.GetObject("ico_popup_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_popup_info {
            get {
                object obj = ResourceManager.GetObject("ico_popup_info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_empty {
            get {
                object obj = ResourceManager.GetObject("ico_pre_empty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_online_off {
            get {
                object obj = ResourceManager.GetObject("ico_pre_online_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_online_on {
            get {
                object obj = ResourceManager.GetObject("ico_pre_online_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_other_off {
            get {
                object obj = ResourceManager.GetObject("ico_pre_other_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_other_on {
            get {
                object obj = ResourceManager.GetObject("ico_pre_other_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_out_off {
            get {
                object obj = ResourceManager.GetObject("ico_pre_out_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_pre_out_on {
            get {
                object obj = ResourceManager.GetObject("ico_pre_out_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_profile_edit_pic {
            get {
                object obj = ResourceManager.GetObject("ico_profile_edit_pic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_profile_edit_pic1 {
            get {
                object obj = ResourceManager.GetObject("ico_profile_edit_pic1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_profile_off_img {
            get {
                object obj = ResourceManager.GetObject("ico_profile_off_img", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_profile_on_img {
            get {
                object obj = ResourceManager.GetObject("ico_profile_on_img", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_close_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_close_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_gate_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_gate_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_max_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_max_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_min_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_min_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_normal_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_normal_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_pin_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_pin_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_pinfixed_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_pinfixed_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_seperate_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_seperate_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_setup_b {
            get {
                object obj = ResourceManager.GetObject("ico_screen_setup_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_setup_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_setup_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_setup_w2 {
            get {
                object obj = ResourceManager.GetObject("ico_screen_setup_w2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_setup_w3 {
            get {
                object obj = ResourceManager.GetObject("ico_screen_setup_w3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_setup_wn {
            get {
                object obj = ResourceManager.GetObject("ico_screen_setup_wn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_screen_union_w {
            get {
                object obj = ResourceManager.GetObject("ico_screen_union_w", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_sub_user_pic {
            get {
                object obj = ResourceManager.GetObject("ico_sub_user_pic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_text_close {
            get {
                object obj = ResourceManager.GetObject("ico_text_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_tree_close {
            get {
                object obj = ResourceManager.GetObject("ico_tree_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_tree_open {
            get {
                object obj = ResourceManager.GetObject("ico_tree_open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_winbar_winmax {
            get {
                object obj = ResourceManager.GetObject("ico_winbar_winmax", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_winbar_winmini {
            get {
                object obj = ResourceManager.GetObject("ico_winbar_winmini", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon icon_512 {
            get {
                object obj = ResourceManager.GetObject("icon_512", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap id_save_off {
            get {
                object obj = ResourceManager.GetObject("id_save_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap id_save_on {
            get {
                object obj = ResourceManager.GetObject("id_save_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap img_loginbg {
            get {
                object obj = ResourceManager.GetObject("img_loginbg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap img_loginPanbg {
            get {
                object obj = ResourceManager.GetObject("img_loginPanbg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap la_password {
            get {
                object obj = ResourceManager.GetObject("la_password", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap la_pin {
            get {
                object obj = ResourceManager.GetObject("la_pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap la_userid {
            get {
                object obj = ResourceManager.GetObject("la_userid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap line {
            get {
                object obj = ResourceManager.GetObject("line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap noti_32 {
            get {
                object obj = ResourceManager.GetObject("noti_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap noti_44 {
            get {
                object obj = ResourceManager.GetObject("noti_44", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap NT_32 {
            get {
                object obj = ResourceManager.GetObject("NT_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap NT_58 {
            get {
                object obj = ResourceManager.GetObject("NT_58", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tool_title {
            get {
                object obj = ResourceManager.GetObject("tool_title", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap user_list_hidden {
            get {
                object obj = ResourceManager.GetObject("user_list_hidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap user_list_view {
            get {
                object obj = ResourceManager.GetObject("user_list_view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
