#pragma warning disable 1591

namespace Savvy.Android {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public static void UpdateIdValues() {
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public const int bounce_horizontal = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int bounce_vertical = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int slide_in_left = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int slide_in_right = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int slide_out_left = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int slide_out_right = 2130968581;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Array {
			
			// aapt resource value: 0x7f0c0002
			public const int addressTypes = 2131492866;
			
			// aapt resource value: 0x7f0c0001
			public const int emailTypes = 2131492865;
			
			// aapt resource value: 0x7f0c0000
			public const int phoneTypes = 2131492864;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010000
			public const int adSize = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int adSizes = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int adUnitId = 2130771970;
			
			// aapt resource value: 0x7f010035
			public const int ahBarColor = 2130772021;
			
			// aapt resource value: 0x7f01003d
			public const int ahBarLength = 2130772029;
			
			// aapt resource value: 0x7f01003c
			public const int ahBarWidth = 2130772028;
			
			// aapt resource value: 0x7f01003a
			public const int ahCircleColor = 2130772026;
			
			// aapt resource value: 0x7f010039
			public const int ahDelayMillis = 2130772025;
			
			// aapt resource value: 0x7f01003b
			public const int ahRadius = 2130772027;
			
			// aapt resource value: 0x7f010036
			public const int ahRimColor = 2130772022;
			
			// aapt resource value: 0x7f010037
			public const int ahRimWidth = 2130772023;
			
			// aapt resource value: 0x7f010038
			public const int ahSpinSpeed = 2130772024;
			
			// aapt resource value: 0x7f010032
			public const int ahText = 2130772018;
			
			// aapt resource value: 0x7f010033
			public const int ahTextColor = 2130772019;
			
			// aapt resource value: 0x7f010034
			public const int ahTextSize = 2130772020;
			
			// aapt resource value: 0x7f010018
			public const int buyButtonAppearance = 2130771992;
			
			// aapt resource value: 0x7f010015
			public const int buyButtonHeight = 2130771989;
			
			// aapt resource value: 0x7f010017
			public const int buyButtonText = 2130771991;
			
			// aapt resource value: 0x7f010016
			public const int buyButtonWidth = 2130771990;
			
			// aapt resource value: 0x7f010004
			public const int cameraBearing = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraTargetLat = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int cameraTargetLng = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int cameraTilt = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int cameraZoom = 2130771976;
			
			// aapt resource value: 0x7f01002c
			public const int confirm_logout = 2130772012;
			
			// aapt resource value: 0x7f010026
			public const int done_button_background = 2130772006;
			
			// aapt resource value: 0x7f010024
			public const int done_button_text = 2130772004;
			
			// aapt resource value: 0x7f010012
			public const int environment = 2130771986;
			
			// aapt resource value: 0x7f010021
			public const int extra_fields = 2130772001;
			
			// aapt resource value: 0x7f01002d
			public const int fetch_user_info = 2130772013;
			
			// aapt resource value: 0x7f010014
			public const int fragmentMode = 2130771988;
			
			// aapt resource value: 0x7f010013
			public const int fragmentStyle = 2130771987;
			
			// aapt resource value: 0x7f010031
			public const int is_cropped = 2130772017;
			
			// aapt resource value: 0x7f01002e
			public const int login_text = 2130772014;
			
			// aapt resource value: 0x7f01002f
			public const int logout_text = 2130772015;
			
			// aapt resource value: 0x7f010003
			public const int mapType = 2130771971;
			
			// aapt resource value: 0x7f01001b
			public const int maskedWalletDetailsBackground = 2130771995;
			
			// aapt resource value: 0x7f01001d
			public const int maskedWalletDetailsButtonBackground = 2130771997;
			
			// aapt resource value: 0x7f01001c
			public const int maskedWalletDetailsButtonTextAppearance = 2130771996;
			
			// aapt resource value: 0x7f01001a
			public const int maskedWalletDetailsHeaderTextAppearance = 2130771994;
			
			// aapt resource value: 0x7f01001f
			public const int maskedWalletDetailsLogoImageType = 2130771999;
			
			// aapt resource value: 0x7f01001e
			public const int maskedWalletDetailsLogoTextColor = 2130771998;
			
			// aapt resource value: 0x7f010019
			public const int maskedWalletDetailsTextAppearance = 2130771993;
			
			// aapt resource value: 0x7f010027
			public const int multi_select = 2130772007;
			
			// aapt resource value: 0x7f010030
			public const int preset_size = 2130772016;
			
			// aapt resource value: 0x7f010028
			public const int radius_in_meters = 2130772008;
			
			// aapt resource value: 0x7f010029
			public const int results_limit = 2130772009;
			
			// aapt resource value: 0x7f01002a
			public const int search_text = 2130772010;
			
			// aapt resource value: 0x7f010020
			public const int show_pictures = 2130772000;
			
			// aapt resource value: 0x7f01002b
			public const int show_search_box = 2130772011;
			
			// aapt resource value: 0x7f010022
			public const int show_title_bar = 2130772002;
			
			// aapt resource value: 0x7f010011
			public const int theme = 2130771985;
			
			// aapt resource value: 0x7f010025
			public const int title_bar_background = 2130772005;
			
			// aapt resource value: 0x7f010023
			public const int title_text = 2130772003;
			
			// aapt resource value: 0x7f010009
			public const int uiCompass = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiRotateGestures = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiScrollGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int uiTiltGestures = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int uiZoomControls = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int uiZoomGestures = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int useViewLifecycle = 2130771983;
			
			// aapt resource value: 0x7f010010
			public const int zOrderOnTop = 2130771984;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f080027
			public const int aluminum = 2131230759;
			
			// aapt resource value: 0x7f080033
			public const int anti_flash_white = 2131230771;
			
			// aapt resource value: 0x7f08003a
			public const int ball_blue = 2131230778;
			
			// aapt resource value: 0x7f080020
			public const int black = 2131230752;
			
			// aapt resource value: 0x7f080019
			public const int com_facebook_blue = 2131230745;
			
			// aapt resource value: 0x7f08001d
			public const int com_facebook_loginview_text_color = 2131230749;
			
			// aapt resource value: 0x7f080017
			public const int com_facebook_picker_search_bar_background = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int com_facebook_picker_search_bar_text = 2131230744;
			
			// aapt resource value: 0x7f08001b
			public const int com_facebook_usersettingsfragment_connected_shadow_color = 2131230747;
			
			// aapt resource value: 0x7f08001a
			public const int com_facebook_usersettingsfragment_connected_text_color = 2131230746;
			
			// aapt resource value: 0x7f08001c
			public const int com_facebook_usersettingsfragment_not_connected_text_color = 2131230748;
			
			// aapt resource value: 0x7f080009
			public const int common_action_bar_splitter = 2131230729;
			
			// aapt resource value: 0x7f080000
			public const int common_signin_btn_dark_text_default = 2131230720;
			
			// aapt resource value: 0x7f080002
			public const int common_signin_btn_dark_text_disabled = 2131230722;
			
			// aapt resource value: 0x7f080003
			public const int common_signin_btn_dark_text_focused = 2131230723;
			
			// aapt resource value: 0x7f080001
			public const int common_signin_btn_dark_text_pressed = 2131230721;
			
			// aapt resource value: 0x7f080008
			public const int common_signin_btn_default_background = 2131230728;
			
			// aapt resource value: 0x7f080004
			public const int common_signin_btn_light_text_default = 2131230724;
			
			// aapt resource value: 0x7f080006
			public const int common_signin_btn_light_text_disabled = 2131230726;
			
			// aapt resource value: 0x7f080007
			public const int common_signin_btn_light_text_focused = 2131230727;
			
			// aapt resource value: 0x7f080005
			public const int common_signin_btn_light_text_pressed = 2131230725;
			
			// aapt resource value: 0x7f08003e
			public const int common_signin_btn_text_dark = 2131230782;
			
			// aapt resource value: 0x7f08003f
			public const int common_signin_btn_text_light = 2131230783;
			
			// aapt resource value: 0x7f080042
			public const int contact_detail_header_background = 2131230786;
			
			// aapt resource value: 0x7f080031
			public const int gainsboro = 2131230769;
			
			// aapt resource value: 0x7f080032
			public const int gray = 2131230770;
			
			// aapt resource value: 0x7f080021
			public const int gray90opacity = 2131230753;
			
			// aapt resource value: 0x7f08002a
			public const int gunmetal = 2131230762;
			
			// aapt resource value: 0x7f080023
			public const int iris_blue = 2131230755;
			
			// aapt resource value: 0x7f080028
			public const int light_aluminum = 2131230760;
			
			// aapt resource value: 0x7f080039
			public const int light_gray = 2131230777;
			
			// aapt resource value: 0x7f080035
			public const int light_stone = 2131230773;
			
			// aapt resource value: 0x7f080036
			public const int lighter_stone = 2131230774;
			
			// aapt resource value: 0x7f080038
			public const int lightmain = 2131230776;
			
			// aapt resource value: 0x7f080037
			public const int main = 2131230775;
			
			// aapt resource value: 0x7f08003b
			public const int mystic = 2131230779;
			
			// aapt resource value: 0x7f08003d
			public const int oyster_bay = 2131230781;
			
			// aapt resource value: 0x7f080024
			public const int pacific_blue = 2131230756;
			
			// aapt resource value: 0x7f08003c
			public const int platinum = 2131230780;
			
			// aapt resource value: 0x7f08001e
			public const int select_contacts_btn_text_color = 2131230750;
			
			// aapt resource value: 0x7f080022
			public const int silver = 2131230754;
			
			// aapt resource value: 0x7f080034
			public const int stone = 2131230772;
			
			// aapt resource value: 0x7f080043
			public const int tab_text_color_white = 2131230787;
			
			// aapt resource value: 0x7f080029
			public const int translucence = 2131230761;
			
			// aapt resource value: 0x7f08001f
			public const int unselect_contacts_btn_text_color = 2131230751;
			
			// aapt resource value: 0x7f08002f
			public const int venetian_red = 2131230767;
			
			// aapt resource value: 0x7f080044
			public const int view_background = 2131230788;
			
			// aapt resource value: 0x7f080025
			public const int viking = 2131230757;
			
			// aapt resource value: 0x7f08000f
			public const int wallet_bright_foreground_disabled_holo_light = 2131230735;
			
			// aapt resource value: 0x7f08000a
			public const int wallet_bright_foreground_holo_dark = 2131230730;
			
			// aapt resource value: 0x7f080010
			public const int wallet_bright_foreground_holo_light = 2131230736;
			
			// aapt resource value: 0x7f08000c
			public const int wallet_dim_foreground_disabled_holo_dark = 2131230732;
			
			// aapt resource value: 0x7f08000b
			public const int wallet_dim_foreground_holo_dark = 2131230731;
			
			// aapt resource value: 0x7f08000e
			public const int wallet_dim_foreground_inverse_disabled_holo_dark = 2131230734;
			
			// aapt resource value: 0x7f08000d
			public const int wallet_dim_foreground_inverse_holo_dark = 2131230733;
			
			// aapt resource value: 0x7f080014
			public const int wallet_highlighted_text_holo_dark = 2131230740;
			
			// aapt resource value: 0x7f080013
			public const int wallet_highlighted_text_holo_light = 2131230739;
			
			// aapt resource value: 0x7f080012
			public const int wallet_hint_foreground_holo_dark = 2131230738;
			
			// aapt resource value: 0x7f080011
			public const int wallet_hint_foreground_holo_light = 2131230737;
			
			// aapt resource value: 0x7f080015
			public const int wallet_holo_blue_light = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int wallet_link_text_light = 2131230742;
			
			// aapt resource value: 0x7f080040
			public const int wallet_primary_text_holo_light = 2131230784;
			
			// aapt resource value: 0x7f080041
			public const int wallet_secondary_text_holo_dark = 2131230785;
			
			// aapt resource value: 0x7f08002b
			public const int white = 2131230763;
			
			// aapt resource value: 0x7f08002c
			public const int white20opacity = 2131230764;
			
			// aapt resource value: 0x7f08002d
			public const int white50opacity = 2131230765;
			
			// aapt resource value: 0x7f08002e
			public const int white70opacity = 2131230766;
			
			// aapt resource value: 0x7f080026
			public const int white_lilac = 2131230758;
			
			// aapt resource value: 0x7f080030
			public const int white_smoke = 2131230768;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f0b001a
			public const int ActionListRowHorizontalPadding = 2131427354;
			
			// aapt resource value: 0x7f0b0017
			public const int ButtonCornerRadius = 2131427351;
			
			// aapt resource value: 0x7f0b0016
			public const int ButtonHeight = 2131427350;
			
			// aapt resource value: 0x7f0b0018
			public const int FormListRowHorizontalPadding = 2131427352;
			
			// aapt resource value: 0x7f0b0015
			public const int LargeHeaderHeight = 2131427349;
			
			// aapt resource value: 0x7f0b0019
			public const int ListDividerSize = 2131427353;
			
			// aapt resource value: 0x7f0b000e
			public const int activity_horizontal_margin = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int activity_vertical_margin = 2131427343;
			
			// aapt resource value: 0x7f0b0008
			public const int com_facebook_loginview_compound_drawable_padding = 2131427336;
			
			// aapt resource value: 0x7f0b0007
			public const int com_facebook_loginview_padding_bottom = 2131427335;
			
			// aapt resource value: 0x7f0b0004
			public const int com_facebook_loginview_padding_left = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int com_facebook_loginview_padding_right = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int com_facebook_loginview_padding_top = 2131427334;
			
			// aapt resource value: 0x7f0b0009
			public const int com_facebook_loginview_text_size = 2131427337;
			
			// aapt resource value: 0x7f0b0001
			public const int com_facebook_picker_divider_width = 2131427329;
			
			// aapt resource value: 0x7f0b0000
			public const int com_facebook_picker_place_image_size = 2131427328;
			
			// aapt resource value: 0x7f0b000c
			public const int com_facebook_profilepictureview_preset_size_large = 2131427340;
			
			// aapt resource value: 0x7f0b000b
			public const int com_facebook_profilepictureview_preset_size_normal = 2131427339;
			
			// aapt resource value: 0x7f0b000a
			public const int com_facebook_profilepictureview_preset_size_small = 2131427338;
			
			// aapt resource value: 0x7f0b000d
			public const int com_facebook_tooltip_horizontal_padding = 2131427341;
			
			// aapt resource value: 0x7f0b0003
			public const int com_facebook_usersettingsfragment_profile_picture_height = 2131427331;
			
			// aapt resource value: 0x7f0b0002
			public const int com_facebook_usersettingsfragment_profile_picture_width = 2131427330;
			
			// aapt resource value: 0x7f0b0014
			public const int forty = 2131427348;
			
			// aapt resource value: 0x7f0b0010
			public const int listview_marginleft = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int listview_marginright = 2131427345;
			
			// aapt resource value: 0x7f0b0013
			public const int one_dp = 2131427347;
			
			// aapt resource value: 0x7f0b0012
			public const int radius_value = 2131427346;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int account = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int account_return = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int account_selected = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int add_contacts = 2130837507;
			
			// aapt resource value: 0x7f0200d8
			public const int appbar_icon = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int blank_background = 2130837721;
			
			// aapt resource value: 0x7f020004
			public const int blue_button_border_backgorund = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bule_corners = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int button_bg_round_corner_outlined = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int button_bg_round_corner_outlined_background_white = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int button_bg_round_corner_outlined_white = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int button_bg_round_corner_solid = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int button_text = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int caller_id = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int calling_rates = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int calls_add_credit_warning = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int calls_background_1 = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int calls_callerid = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int calls_contact_add = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int calls_contact_no_thanks = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int calls_country_code_selector = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int calls_country_code_underline = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int calls_country_code_underline_and_arrow = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int calls_dialer_0 = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int calls_dialer_1 = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int calls_dialer_2 = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int calls_dialer_3 = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int calls_dialer_4 = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int calls_dialer_5 = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int calls_dialer_6 = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int calls_dialer_7 = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int calls_dialer_8 = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int calls_dialer_9 = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int calls_dialer_backspace = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int calls_dialer_button_rim = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int calls_dialer_pound = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int calls_dialer_star = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int calls_exit = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int calls_hangup = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int calls_hangup_button = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int calls_hangup_clicked = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int calls_keypad = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int calls_keypad_selected = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int calls_mute = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int calls_mute_selected = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int calls_phone = 2130837547;
			
			// aapt resource value: 0x7f0200da
			public const int calls_phone4 = 2130837722;
			
			// aapt resource value: 0x7f02002c
			public const int calls_phone_a2a = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int calls_phone_a2a_button = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int calls_phone_a2a_clicked = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int calls_phone_button = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int calls_phone_clicked = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int calls_speaker = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int calls_speaker_selected = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int checkbox_selected = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int checkbox_unselected = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int com_facebook_button_blue = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int com_facebook_button_blue_focused = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int com_facebook_button_blue_normal = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int com_facebook_button_blue_pressed = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int com_facebook_button_check = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int com_facebook_button_check_off = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int com_facebook_button_check_on = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int com_facebook_button_grey_focused = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int com_facebook_button_grey_normal = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int com_facebook_button_grey_pressed = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int com_facebook_close = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int com_facebook_inverse_icon = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int com_facebook_list_divider = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int com_facebook_list_section_header_background = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int com_facebook_loginbutton_silver = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int com_facebook_logo = 2130837572;
			
			// aapt resource value: 0x7f0200d7
			public const int com_facebook_picker_default_separator_color = 2130837719;
			
			// aapt resource value: 0x7f020045
			public const int com_facebook_picker_item_background = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int com_facebook_picker_list_focused = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int com_facebook_picker_list_longpressed = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int com_facebook_picker_list_pressed = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int com_facebook_picker_list_selector = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int com_facebook_picker_list_selector_background_transition = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int com_facebook_picker_list_selector_disabled = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int com_facebook_picker_magnifier = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int com_facebook_picker_top_button = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int com_facebook_place_default_icon = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int com_facebook_profile_default_icon = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int com_facebook_profile_picture_blank_portrait = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int com_facebook_profile_picture_blank_square = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int com_facebook_tooltip_black_background = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int com_facebook_tooltip_black_bottomnub = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int com_facebook_tooltip_black_topnub = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int com_facebook_tooltip_black_xout = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int com_facebook_tooltip_blue_background = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int com_facebook_tooltip_blue_bottomnub = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int com_facebook_tooltip_blue_topnub = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int com_facebook_tooltip_blue_xout = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int com_facebook_top_background = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int com_facebook_top_button = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int com_facebook_usersettingsfragment_background_gradient = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int common_signin_btn_icon_dark = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int common_signin_btn_icon_disabled_dark = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int common_signin_btn_icon_disabled_focus_light = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int common_signin_btn_icon_disabled_light = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int common_signin_btn_icon_focus_dark = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int common_signin_btn_icon_focus_light = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int common_signin_btn_icon_light = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int common_signin_btn_icon_normal_dark = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int common_signin_btn_icon_normal_light = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int common_signin_btn_icon_pressed_dark = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int common_signin_btn_icon_pressed_light = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int common_signin_btn_text_dark = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int common_signin_btn_text_disabled_dark = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int common_signin_btn_text_disabled_focus_dark = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int common_signin_btn_text_disabled_focus_light = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int common_signin_btn_text_disabled_light = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int common_signin_btn_text_focus_dark = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int common_signin_btn_text_focus_light = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int common_signin_btn_text_light = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int common_signin_btn_text_normal_dark = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int common_signin_btn_text_normal_light = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int common_signin_btn_text_pressed_dark = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int common_signin_btn_text_pressed_light = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int contact = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int contact_selected = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int contacte_listview_check = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int contacts_allContacts_select_shape = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int contacts_allContacts_unselect_shape = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int contacts_favorite_add = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int contacts_invite_to_talk = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int contacts_invites_sent = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int contacts_savvycontacts_select_shape = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int contacts_savvycontacts_unselect_shape = 2130837630;
			
			// aapt resource value: 0x7f0200db
			public const int country_flag_lamp = 2130837723;
			
			// aapt resource value: 0x7f02007f
			public const int credits_sent = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int default_avatar = 2130837632;
			
			// aapt resource value: 0x7f0200dc
			public const int default_avatar_img = 2130837724;
			
			// aapt resource value: 0x7f020081
			public const int delete = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int email = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int end_call_warning = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int facebook = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int facebook_post = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int favorite_selected = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int favorite_selected_blue = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int favorite_unselected = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int favorite_unselected_gray = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int feedback_and_support = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int fourcorners_green_button = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int free_first_call_arrow_long = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int free_first_call_arrow_short = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int get_free_credit = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int header1 = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int header2 = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int header3 = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int ic_errorstatus = 2130837650;
			
			// aapt resource value: 0x7f0200dd
			public const int ic_favorite = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int ic_launcher = 2130837726;
			
			// aapt resource value: 0x7f020093
			public const int ic_plusone_medium_off_client = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int ic_plusone_small_off_client = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int ic_plusone_standard_off_client = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int ic_plusone_tall_off_client = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int ic_successstatus = 2130837655;
			
			// aapt resource value: 0x7f0200df
			public const int ic_unfavorite = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int Icon = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int icon_logo_action_bar_no_back = 2130837729;
			
			// aapt resource value: 0x7f020098
			public const int jump_back_to_account_menu = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int list_selector_background = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int listview_divider = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int listview_divider_wide = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int loading_background = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int manage_account = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int messages = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int navigation_dot_selected = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int navigation_dot_unselected = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int notification_answer = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int notification_avatar = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int notification_decline = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int notification_mute = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int notification_speaker = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int phone_blue = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int phone_bottom = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int phone_white = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int powered_by_google_dark = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int powered_by_google_light = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int radio_button_selected = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int radio_button_unselected = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int recent = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int recent_blue = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int recent_detail_events_divider = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int recent_missed_call = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int recent_outgoing_call = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int recent_selected = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int redeem_card = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int referral_code = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int restart_savvy = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int roundedbg = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int roundedbgdark = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int savvy_app_icon = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int savvy_icon = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int savvy_logo = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int savvy_notification = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int savvy_user_indicator_l = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int savvy_user_indicator_m = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int savvy_user_indicator_s = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int search = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int search_translucent = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int shape = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int silver_corners = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int splash_background = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int splash_image = 2130837700;
			
			// aapt resource value: 0x7f0200e2
			public const int tab_account_blue = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int tab_account_purple = 2130837731;
			
			// aapt resource value: 0x7f0200c5
			public const int tab_background = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int tab_background_selected = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int tab_background_selected_pressed = 2130837703;
			
			// aapt resource value: 0x7f0200e4
			public const int tab_contacts_blue_2 = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int tab_contacts_new = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int tab_recents = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int tab_recents_purple = 2130837735;
			
			// aapt resource value: 0x7f0200c8
			public const int textfield_background = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int tooltip_background = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int tooltip_point_down = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int tooltip_point_left = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int tooltip_point_right = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int tooltip_point_up = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int touchable_background = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int transparent_pixel = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int tutorial1_image = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int tutorial2_image = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int tutorial3_image = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int twitter = 2130837715;
			
			// aapt resource value: 0x7f0200e8
			public const int unknown_profile = 2130837736;
			
			// aapt resource value: 0x7f0200d4
			public const int up_caret = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int up_caret_style = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int US = 2130837718;
			
			// aapt resource value: 0x7f0200e9
			public const int win_tab1_top = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int win_tab1_top_selected = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int win_tab2_top = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int win_tab2_top_selected = 2130837740;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f0e0021
			public const int AccountMenu = 2131623969;
			
			// aapt resource value: 0x7f0e0076
			public const int Add_Favorite_contacts_layout = 2131624054;
			
			// aapt resource value: 0x7f0e0024
			public const int CallingRates = 2131623972;
			
			// aapt resource value: 0x7f0e00fe
			public const int Delete = 2131624190;
			
			// aapt resource value: 0x7f0e00ff
			public const int EmailLinearLayout = 2131624191;
			
			// aapt resource value: 0x7f0e0027
			public const int FeedbackAndSupport = 2131623975;
			
			// aapt resource value: 0x7f0e00d8
			public const int GetCredit = 2131624152;
			
			// aapt resource value: 0x7f0e0022
			public const int GetFreeCredit = 2131623970;
			
			// aapt resource value: 0x7f0e00d7
			public const int GiveCredit = 2131624151;
			
			// aapt resource value: 0x7f0e0100
			public const int ListViewForSearch = 2131624192;
			
			// aapt resource value: 0x7f0e00dc
			public const int MainContainer = 2131624156;
			
			// aapt resource value: 0x7f0e0025
			public const int ManageAccount = 2131623973;
			
			// aapt resource value: 0x7f0e0101
			public const int MessageLinearLayout = 2131624193;
			
			// aapt resource value: 0x7f0e0026
			public const int PhoneNumbers = 2131623974;
			
			// aapt resource value: 0x7f0e0023
			public const int ReferralCode = 2131623971;
			
			// aapt resource value: 0x7f0e0028
			public const int RestartSavvy = 2131623976;
			
			// aapt resource value: 0x7f0e00db
			public const int RootLayout = 2131624155;
			
			// aapt resource value: 0x7f0e00e6
			public const int SimpleFramget_container = 2131624166;
			
			// aapt resource value: 0x7f0e0029
			public const int VersionInfo = 2131623977;
			
			// aapt resource value: 0x7f0e0035
			public const int Voice_btn = 2131623989;
			
			// aapt resource value: 0x7f0e00f1
			public const int WebView = 2131624177;
			
			// aapt resource value: 0x7f0e00e2
			public const int accessory = 2131624162;
			
			// aapt resource value: 0x7f0e0016
			public const int accountDetail = 2131623958;
			
			// aapt resource value: 0x7f0e001e
			public const int accountDetailContainer = 2131623966;
			
			// aapt resource value: 0x7f0e001f
			public const int accountMenuContainer = 2131623967;
			
			// aapt resource value: 0x7f0e0102
			public const int action_bar_container = 2131624194;
			
			// aapt resource value: 0x7f0e00f2
			public const int action_call = 2131624178;
			
			// aapt resource value: 0x7f0e0103
			public const int action_closeNumbers = 2131624195;
			
			// aapt resource value: 0x7f0e00fb
			public const int action_edit = 2131624187;
			
			// aapt resource value: 0x7f0e00f4
			public const int action_search = 2131624180;
			
			// aapt resource value: 0x7f0e0104
			public const int addBalanceText = 2131624196;
			
			// aapt resource value: 0x7f0e001d
			public const int addCreditsButton = 2131623965;
			
			// aapt resource value: 0x7f0e001c
			public const int addCreditsRow = 2131623964;
			
			// aapt resource value: 0x7f0e007a
			public const int addFavorite = 2131624058;
			
			// aapt resource value: 0x7f0e0040
			public const int add_another_number_button = 2131624000;
			
			// aapt resource value: 0x7f0e0105
			public const int add_balance_cells_group_holder = 2131624197;
			
			// aapt resource value: 0x7f0e00c6
			public const int add_contact_button = 2131624134;
			
			// aapt resource value: 0x7f0e0106
			public const int add_credit_button = 2131624198;
			
			// aapt resource value: 0x7f0e0107
			public const int add_credits = 2131624199;
			
			// aapt resource value: 0x7f0e0077
			public const int add_favorite_contacts = 2131624055;
			
			// aapt resource value: 0x7f0e0032
			public const int add_phone_number_countryCode = 2131623986;
			
			// aapt resource value: 0x7f0e0030
			public const int add_phone_number_countryLogo = 2131623984;
			
			// aapt resource value: 0x7f0e0031
			public const int add_phone_number_countryName = 2131623985;
			
			// aapt resource value: 0x7f0e0033
			public const int add_phone_number_yourPhoneNumber = 2131623987;
			
			// aapt resource value: 0x7f0e00ec
			public const int add_phone_number_yourpinCode = 2131624172;
			
			// aapt resource value: 0x7f0e00ee
			public const int add_phone_timer = 2131624174;
			
			// aapt resource value: 0x7f0e00ed
			public const int add_phone_timer_row = 2131624173;
			
			// aapt resource value: 0x7f0e006c
			public const int addressList = 2131624044;
			
			// aapt resource value: 0x7f0e006b
			public const int addressSection = 2131624043;
			
			// aapt resource value: 0x7f0e005c
			public const int addressTypeLabel = 2131624028;
			
			// aapt resource value: 0x7f0e0038
			public const int all_contacts_view_contasctsListview = 2131623992;
			
			// aapt resource value: 0x7f0e0037
			public const int all_contacts_view_frequentlyListView = 2131623991;
			
			// aapt resource value: 0x7f0e0084
			public const int allcontacts_button = 2131624068;
			
			// aapt resource value: 0x7f0e0060
			public const int avatarView = 2131624032;
			
			// aapt resource value: 0x7f0e0108
			public const int avatar_view = 2131624200;
			
			// aapt resource value: 0x7f0e0093
			public const int backspace = 2131624083;
			
			// aapt resource value: 0x7f0e0019
			public const int balanceRow = 2131623961;
			
			// aapt resource value: 0x7f0e001a
			public const int balanceText = 2131623962;
			
			// aapt resource value: 0x7f0e001b
			public const int balanceValue = 2131623963;
			
			// aapt resource value: 0x7f0e0109
			public const int balance_text = 2131624201;
			
			// aapt resource value: 0x7f0e010a
			public const int balance_value = 2131624202;
			
			// aapt resource value: 0x7f0e000e
			public const int book_now = 2131623950;
			
			// aapt resource value: 0x7f0e010b
			public const int btnNonSavvyUserInvite = 2131624203;
			
			// aapt resource value: 0x7f0e00be
			public const int buttonDivider = 2131624126;
			
			// aapt resource value: 0x7f0e000a
			public const int buyButton = 2131623946;
			
			// aapt resource value: 0x7f0e000f
			public const int buy_now = 2131623951;
			
			// aapt resource value: 0x7f0e0010
			public const int buy_with_google = 2131623952;
			
			// aapt resource value: 0x7f0e0071
			public const int callButton = 2131624049;
			
			// aapt resource value: 0x7f0e010c
			public const int callIcon = 2131624204;
			
			// aapt resource value: 0x7f0e00c2
			public const int callTypeIcon = 2131624130;
			
			// aapt resource value: 0x7f0e003c
			public const int call_details_layout_CallData_listview = 2131623996;
			
			// aapt resource value: 0x7f0e003b
			public const int call_details_layout_framelayout = 2131623995;
			
			// aapt resource value: 0x7f0e010d
			public const int call_recent = 2131624205;
			
			// aapt resource value: 0x7f0e010e
			public const int callerIDNumberCountryNameLabel = 2131624206;
			
			// aapt resource value: 0x7f0e010f
			public const int callerIDNumberDialCodeLabel = 2131624207;
			
			// aapt resource value: 0x7f0e0110
			public const int callerIDNumberFieldLabel = 2131624208;
			
			// aapt resource value: 0x7f0e0111
			public const int callerIDNumberFlagImageview = 2131624209;
			
			// aapt resource value: 0x7f0e003f
			public const int callerid_listview = 2131623999;
			
			// aapt resource value: 0x7f0e00a0
			public const int calling_rate = 2131624096;
			
			// aapt resource value: 0x7f0e00f3
			public const int calling_rates_detail_goback_to_main = 2131624179;
			
			// aapt resource value: 0x7f0e0011
			public const int classic = 2131623953;
			
			// aapt resource value: 0x7f0e0112
			public const int closeButton = 2131624210;
			
			// aapt resource value: 0x7f0e003a
			public const int close_button = 2131623994;
			
			// aapt resource value: 0x7f0e0053
			public const int com_facebook_body_frame = 2131624019;
			
			// aapt resource value: 0x7f0e0055
			public const int com_facebook_button_xout = 2131624021;
			
			// aapt resource value: 0x7f0e0043
			public const int com_facebook_login_activity_progress_bar = 2131624003;
			
			// aapt resource value: 0x7f0e0042
			public const int com_facebook_picker_activity_circle = 2131624002;
			
			// aapt resource value: 0x7f0e0045
			public const int com_facebook_picker_checkbox = 2131624005;
			
			// aapt resource value: 0x7f0e0049
			public const int com_facebook_picker_checkbox_stub = 2131624009;
			
			// aapt resource value: 0x7f0e004d
			public const int com_facebook_picker_divider = 2131624013;
			
			// aapt resource value: 0x7f0e004c
			public const int com_facebook_picker_done_button = 2131624012;
			
			// aapt resource value: 0x7f0e0046
			public const int com_facebook_picker_image = 2131624006;
			
			// aapt resource value: 0x7f0e004a
			public const int com_facebook_picker_list_section_header = 2131624010;
			
			// aapt resource value: 0x7f0e0041
			public const int com_facebook_picker_list_view = 2131624001;
			
			// aapt resource value: 0x7f0e0047
			public const int com_facebook_picker_profile_pic_stub = 2131624007;
			
			// aapt resource value: 0x7f0e0044
			public const int com_facebook_picker_row_activity_circle = 2131624004;
			
			// aapt resource value: 0x7f0e0052
			public const int com_facebook_picker_search_text = 2131624018;
			
			// aapt resource value: 0x7f0e0048
			public const int com_facebook_picker_title = 2131624008;
			
			// aapt resource value: 0x7f0e004f
			public const int com_facebook_picker_title_bar = 2131624015;
			
			// aapt resource value: 0x7f0e004e
			public const int com_facebook_picker_title_bar_stub = 2131624014;
			
			// aapt resource value: 0x7f0e004b
			public const int com_facebook_picker_top_bar = 2131624011;
			
			// aapt resource value: 0x7f0e0051
			public const int com_facebook_search_bar_view = 2131624017;
			
			// aapt resource value: 0x7f0e0057
			public const int com_facebook_tooltip_bubble_view_bottom_pointer = 2131624023;
			
			// aapt resource value: 0x7f0e0056
			public const int com_facebook_tooltip_bubble_view_text_body = 2131624022;
			
			// aapt resource value: 0x7f0e0054
			public const int com_facebook_tooltip_bubble_view_top_pointer = 2131624020;
			
			// aapt resource value: 0x7f0e005a
			public const int com_facebook_usersettingsfragment_login_button = 2131624026;
			
			// aapt resource value: 0x7f0e0058
			public const int com_facebook_usersettingsfragment_logo_image = 2131624024;
			
			// aapt resource value: 0x7f0e0059
			public const int com_facebook_usersettingsfragment_profile_name = 2131624025;
			
			// aapt resource value: 0x7f0e0113
			public const int contact = 2131624211;
			
			// aapt resource value: 0x7f0e0114
			public const int contactDetail_name = 2131624212;
			
			// aapt resource value: 0x7f0e0115
			public const int contactIsOrIsntSavvyUser = 2131624213;
			
			// aapt resource value: 0x7f0e0116
			public const int contact_detail_address_list_view = 2131624214;
			
			// aapt resource value: 0x7f0e0117
			public const int contact_detail_address_list_view_holder = 2131624215;
			
			// aapt resource value: 0x7f0e0118
			public const int contact_detail_class_text = 2131624216;
			
			// aapt resource value: 0x7f0e0119
			public const int contact_detail_email_list_view = 2131624217;
			
			// aapt resource value: 0x7f0e011a
			public const int contact_detail_email_list_view_holder = 2131624218;
			
			// aapt resource value: 0x7f0e011b
			public const int contact_detail_header_background_image_holder = 2131624219;
			
			// aapt resource value: 0x7f0e0066
			public const int contact_detail_info_invite = 2131624038;
			
			// aapt resource value: 0x7f0e0067
			public const int contact_detail_info_invite_Line = 2131624039;
			
			// aapt resource value: 0x7f0e0064
			public const int contact_detail_info_savvyFreeCall = 2131624036;
			
			// aapt resource value: 0x7f0e0065
			public const int contact_detail_info_savvyFreeCall_Line = 2131624037;
			
			// aapt resource value: 0x7f0e011c
			public const int contact_detail_phone_list_view = 2131624220;
			
			// aapt resource value: 0x7f0e011d
			public const int contact_detail_phone_text = 2131624221;
			
			// aapt resource value: 0x7f0e011e
			public const int contact_detail_rate_box = 2131624222;
			
			// aapt resource value: 0x7f0e0063
			public const int contact_detail_title_textview = 2131624035;
			
			// aapt resource value: 0x7f0e011f
			public const int contact_header_layout = 2131624223;
			
			// aapt resource value: 0x7f0e0120
			public const int contact_item_avatar = 2131624224;
			
			// aapt resource value: 0x7f0e007c
			public const int contact_list_item_checkbox = 2131624060;
			
			// aapt resource value: 0x7f0e0121
			public const int contact_list_listview = 2131624225;
			
			// aapt resource value: 0x7f0e0122
			public const int contact_menu_add_contact = 2131624226;
			
			// aapt resource value: 0x7f0e0123
			public const int contact_menu_finish = 2131624227;
			
			// aapt resource value: 0x7f0e0124
			public const int contact_menu_search = 2131624228;
			
			// aapt resource value: 0x7f0e0125
			public const int contact_menu_sync = 2131624229;
			
			// aapt resource value: 0x7f0e0126
			public const int contact_name_txt = 2131624230;
			
			// aapt resource value: 0x7f0e0127
			public const int contactsButton = 2131624231;
			
			// aapt resource value: 0x7f0e0086
			public const int contacts_mainview_contentFragment = 2131624070;
			
			// aapt resource value: 0x7f0e0083
			public const int contacts_switch = 2131624067;
			
			// aapt resource value: 0x7f0e0128
			public const int container = 2131624232;
			
			// aapt resource value: 0x7f0e0129
			public const int content = 2131624233;
			
			// aapt resource value: 0x7f0e0089
			public const int countryBackground = 2131624073;
			
			// aapt resource value: 0x7f0e008a
			public const int countryFlag = 2131624074;
			
			// aapt resource value: 0x7f0e012a
			public const int countryFlagBackground = 2131624234;
			
			// aapt resource value: 0x7f0e008b
			public const int countryName = 2131624075;
			
			// aapt resource value: 0x7f0e00e0
			public const int country_icon = 2131624160;
			
			// aapt resource value: 0x7f0e00e1
			public const int country_name = 2131624161;
			
			// aapt resource value: 0x7f0e0091
			public const int country_selector = 2131624081;
			
			// aapt resource value: 0x7f0e00ca
			public const int dataView = 2131624138;
			
			// aapt resource value: 0x7f0e00c4
			public const int dateLabel = 2131624132;
			
			// aapt resource value: 0x7f0e002b
			public const int description = 2131623979;
			
			// aapt resource value: 0x7f0e012b
			public const int destinationName = 2131624235;
			
			// aapt resource value: 0x7f0e012c
			public const int destinationRate = 2131624236;
			
			// aapt resource value: 0x7f0e012d
			public const int destination_rates_group_holder = 2131624237;
			
			// aapt resource value: 0x7f0e012e
			public const int detail_fragment_container = 2131624238;
			
			// aapt resource value: 0x7f0e00a1
			public const int dial_button = 2131624097;
			
			// aapt resource value: 0x7f0e0090
			public const int dial_code = 2131624080;
			
			// aapt resource value: 0x7f0e007b
			public const int displayName = 2131624059;
			
			// aapt resource value: 0x7f0e00eb
			public const int down = 2131624171;
			
			// aapt resource value: 0x7f0e012f
			public const int duration = 2131624239;
			
			// aapt resource value: 0x7f0e00c5
			public const int durationLabel = 2131624133;
			
			// aapt resource value: 0x7f0e00a5
			public const int earn_free_MessageLinearLyout = 2131624101;
			
			// aapt resource value: 0x7f0e00a4
			public const int earn_free_codeNumber = 2131624100;
			
			// aapt resource value: 0x7f0e00a6
			public const int earn_free_emailLinearLyout = 2131624102;
			
			// aapt resource value: 0x7f0e00a7
			public const int earn_free_facebookLinearLyout = 2131624103;
			
			// aapt resource value: 0x7f0e00a8
			public const int earn_free_twitterLinearLyout = 2131624104;
			
			// aapt resource value: 0x7f0e0130
			public const int edit = 2131624240;
			
			// aapt resource value: 0x7f0e00cb
			public const int editModeControls = 2131624139;
			
			// aapt resource value: 0x7f0e00aa
			public const int edit_contact_FirstName = 2131624106;
			
			// aapt resource value: 0x7f0e00ab
			public const int edit_contact_LastName = 2131624107;
			
			// aapt resource value: 0x7f0e00f6
			public const int edit_contact_actionbar_Done = 2131624182;
			
			// aapt resource value: 0x7f0e00f7
			public const int edit_contact_actionbar_favorite = 2131624183;
			
			// aapt resource value: 0x7f0e00ad
			public const int edit_contact_add_organisation_textView = 2131624109;
			
			// aapt resource value: 0x7f0e0073
			public const int edit_contact_data = 2131624051;
			
			// aapt resource value: 0x7f0e0074
			public const int edit_contact_dataType = 2131624052;
			
			// aapt resource value: 0x7f0e0075
			public const int edit_contact_deleteBtn = 2131624053;
			
			// aapt resource value: 0x7f0e00ac
			public const int edit_contact_headerImage = 2131624108;
			
			// aapt resource value: 0x7f0e00af
			public const int edit_contact_layout_addPhone = 2131624111;
			
			// aapt resource value: 0x7f0e00b1
			public const int edit_contact_layout_addemail = 2131624113;
			
			// aapt resource value: 0x7f0e00b3
			public const int edit_contact_layout_address = 2131624115;
			
			// aapt resource value: 0x7f0e00b2
			public const int edit_contact_layout_addressLinearLayout = 2131624114;
			
			// aapt resource value: 0x7f0e00b0
			public const int edit_contact_layout_emailLinearLayout = 2131624112;
			
			// aapt resource value: 0x7f0e00ae
			public const int edit_contact_layout_phoneLinearLayout = 2131624110;
			
			// aapt resource value: 0x7f0e005d
			public const int emailAddressLabel = 2131624029;
			
			// aapt resource value: 0x7f0e006a
			public const int emailList = 2131624042;
			
			// aapt resource value: 0x7f0e0069
			public const int emailSection = 2131624041;
			
			// aapt resource value: 0x7f0e005e
			public const int emailTypeLabel = 2131624030;
			
			// aapt resource value: 0x7f0e00ce
			public const int emptyView = 2131624142;
			
			// aapt resource value: 0x7f0e00cf
			public const int emptyViewTitle = 2131624143;
			
			// aapt resource value: 0x7f0e00c3
			public const int eventLabel = 2131624131;
			
			// aapt resource value: 0x7f0e0131
			public const int event_time = 2131624241;
			
			// aapt resource value: 0x7f0e0132
			public const int event_type = 2131624242;
			
			// aapt resource value: 0x7f0e00c8
			public const int events = 2131624136;
			
			// aapt resource value: 0x7f0e0133
			public const int favorite = 2131624243;
			
			// aapt resource value: 0x7f0e0079
			public const int favorites = 2131624057;
			
			// aapt resource value: 0x7f0e0078
			public const int favorites_layout = 2131624056;
			
			// aapt resource value: 0x7f0e0134
			public const int fb_invite_linearlayout = 2131624244;
			
			// aapt resource value: 0x7f0e0135
			public const int float_button = 2131624245;
			
			// aapt resource value: 0x7f0e005b
			public const int formattedAddressLabel = 2131624027;
			
			// aapt resource value: 0x7f0e0136
			public const int fragment_container = 2131624246;
			
			// aapt resource value: 0x7f0e002e
			public const int getFreeCredit = 2131623982;
			
			// aapt resource value: 0x7f0e002c
			public const int getFrom = 2131623980;
			
			// aapt resource value: 0x7f0e0012
			public const int grayscale = 2131623954;
			
			// aapt resource value: 0x7f0e008e
			public const int hangupButton = 2131624078;
			
			// aapt resource value: 0x7f0e00b4
			public const int hangup_button = 2131624116;
			
			// aapt resource value: 0x7f0e005f
			public const int headerBackground = 2131624031;
			
			// aapt resource value: 0x7f0e006d
			public const int headerFrame = 2131624045;
			
			// aapt resource value: 0x7f0e00df
			public const int headerLabel = 2131624159;
			
			// aapt resource value: 0x7f0e0137
			public const int header_container = 2131624247;
			
			// aapt resource value: 0x7f0e0005
			public const int holo_dark = 2131623941;
			
			// aapt resource value: 0x7f0e0006
			public const int holo_light = 2131623942;
			
			// aapt resource value: 0x7f0e0000
			public const int hybrid = 2131623936;
			
			// aapt resource value: 0x7f0e00f5
			public const int ic_menu_addcontact = 2131624181;
			
			// aapt resource value: 0x7f0e006e
			public const int infoFrame = 2131624046;
			
			// aapt resource value: 0x7f0e0138
			public const int info_container = 2131624248;
			
			// aapt resource value: 0x7f0e0139
			public const int inviteCode = 2131624249;
			
			// aapt resource value: 0x7f0e00b8
			public const int inviteContactsContainer = 2131624120;
			
			// aapt resource value: 0x7f0e013a
			public const int inviteFirendCell = 2131624250;
			
			// aapt resource value: 0x7f0e00b6
			public const int inviteNumbersTitle = 2131624118;
			
			// aapt resource value: 0x7f0e00b7
			public const int inviteSelectAllButton = 2131624119;
			
			// aapt resource value: 0x7f0e0080
			public const int invite_contacts = 2131624064;
			
			// aapt resource value: 0x7f0e007f
			public const int invite_contacts_to_jion_savvy_layout = 2131624063;
			
			// aapt resource value: 0x7f0e013b
			public const int invite_container = 2131624251;
			
			// aapt resource value: 0x7f0e013c
			public const int invite_friends_Logo = 2131624252;
			
			// aapt resource value: 0x7f0e013d
			public const int invite_friends_cell = 2131624253;
			
			// aapt resource value: 0x7f0e00f8
			public const int invite_menu_actionbar_send = 2131624184;
			
			// aapt resource value: 0x7f0e013e
			public const int keypad0 = 2131624254;
			
			// aapt resource value: 0x7f0e013f
			public const int keypad1 = 2131624255;
			
			// aapt resource value: 0x7f0e0140
			public const int keypad2 = 2131624256;
			
			// aapt resource value: 0x7f0e0141
			public const int keypad3 = 2131624257;
			
			// aapt resource value: 0x7f0e0142
			public const int keypad4 = 2131624258;
			
			// aapt resource value: 0x7f0e0143
			public const int keypad5 = 2131624259;
			
			// aapt resource value: 0x7f0e0144
			public const int keypad6 = 2131624260;
			
			// aapt resource value: 0x7f0e0145
			public const int keypad7 = 2131624261;
			
			// aapt resource value: 0x7f0e0146
			public const int keypad8 = 2131624262;
			
			// aapt resource value: 0x7f0e0147
			public const int keypad9 = 2131624263;
			
			// aapt resource value: 0x7f0e0148
			public const int keypadFragmentContainer = 2131624264;
			
			// aapt resource value: 0x7f0e0149
			public const int keypadPound = 2131624265;
			
			// aapt resource value: 0x7f0e014a
			public const int keypadStar = 2131624266;
			
			// aapt resource value: 0x7f0e0014
			public const int large = 2131623956;
			
			// aapt resource value: 0x7f0e014b
			public const int lastCellDivider = 2131624267;
			
			// aapt resource value: 0x7f0e00e8
			public const int left = 2131624168;
			
			// aapt resource value: 0x7f0e00a9
			public const int linkReferralCode = 2131624105;
			
			// aapt resource value: 0x7f0e007e
			public const int listContainer = 2131624062;
			
			// aapt resource value: 0x7f0e00cd
			public const int listView = 2131624141;
			
			// aapt resource value: 0x7f0e0081
			public const int listViewForSearch = 2131624065;
			
			// aapt resource value: 0x7f0e014c
			public const int list_container = 2131624268;
			
			// aapt resource value: 0x7f0e014d
			public const int listview = 2131624269;
			
			// aapt resource value: 0x7f0e014e
			public const int llNonSavvyUserInviteLayout = 2131624270;
			
			// aapt resource value: 0x7f0e014f
			public const int loadProgressBar = 2131624271;
			
			// aapt resource value: 0x7f0e00bb
			public const int loadingImage = 2131624123;
			
			// aapt resource value: 0x7f0e00b9
			public const int loadingProgressBar = 2131624121;
			
			// aapt resource value: 0x7f0e00bc
			public const int loadingProgressWheel = 2131624124;
			
			// aapt resource value: 0x7f0e00c9
			public const int locationLabel = 2131624137;
			
			// aapt resource value: 0x7f0e0150
			public const int lstCountries = 2131624272;
			
			// aapt resource value: 0x7f0e0151
			public const int lstCountriesForSearch = 2131624273;
			
			// aapt resource value: 0x7f0e002a
			public const int mainContainer = 2131623978;
			
			// aapt resource value: 0x7f0e0039
			public const int main_container = 2131623993;
			
			// aapt resource value: 0x7f0e00a3
			public const int main_content = 2131624099;
			
			// aapt resource value: 0x7f0e000c
			public const int match_parent = 2131623948;
			
			// aapt resource value: 0x7f0e0152
			public const int menu_fragment_container = 2131624274;
			
			// aapt resource value: 0x7f0e0153
			public const int menu_new_contact = 2131624275;
			
			// aapt resource value: 0x7f0e0154
			public const int menu_search = 2131624276;
			
			// aapt resource value: 0x7f0e0013
			public const int monochrome = 2131623955;
			
			// aapt resource value: 0x7f0e00b5
			public const int multiple_selection_toolbar = 2131624117;
			
			// aapt resource value: 0x7f0e0018
			public const int nameField = 2131623960;
			
			// aapt resource value: 0x7f0e0062
			public const int nameLabel = 2131624034;
			
			// aapt resource value: 0x7f0e0017
			public const int nameRow = 2131623959;
			
			// aapt resource value: 0x7f0e0155
			public const int name_field = 2131624277;
			
			// aapt resource value: 0x7f0e00bf
			public const int nextButton = 2131624127;
			
			// aapt resource value: 0x7f0e0001
			public const int none = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int normal = 2131623938;
			
			// aapt resource value: 0x7f0e0092
			public const int number_field = 2131624082;
			
			// aapt resource value: 0x7f0e009e
			public const int number_key_0 = 2131624094;
			
			// aapt resource value: 0x7f0e0094
			public const int number_key_1 = 2131624084;
			
			// aapt resource value: 0x7f0e0095
			public const int number_key_2 = 2131624085;
			
			// aapt resource value: 0x7f0e0096
			public const int number_key_3 = 2131624086;
			
			// aapt resource value: 0x7f0e0097
			public const int number_key_4 = 2131624087;
			
			// aapt resource value: 0x7f0e0098
			public const int number_key_5 = 2131624088;
			
			// aapt resource value: 0x7f0e0099
			public const int number_key_6 = 2131624089;
			
			// aapt resource value: 0x7f0e009a
			public const int number_key_7 = 2131624090;
			
			// aapt resource value: 0x7f0e009b
			public const int number_key_8 = 2131624091;
			
			// aapt resource value: 0x7f0e009c
			public const int number_key_9 = 2131624092;
			
			// aapt resource value: 0x7f0e009f
			public const int number_key_pound = 2131624095;
			
			// aapt resource value: 0x7f0e009d
			public const int number_key_star = 2131624093;
			
			// aapt resource value: 0x7f0e0156
			public const int numbers_0 = 2131624278;
			
			// aapt resource value: 0x7f0e0157
			public const int numbers_add = 2131624279;
			
			// aapt resource value: 0x7f0e0158
			public const int numbers_button_1 = 2131624280;
			
			// aapt resource value: 0x7f0e0159
			public const int numbers_button_2 = 2131624281;
			
			// aapt resource value: 0x7f0e015a
			public const int numbers_button_3 = 2131624282;
			
			// aapt resource value: 0x7f0e015b
			public const int numbers_button_4 = 2131624283;
			
			// aapt resource value: 0x7f0e015c
			public const int numbers_button_5 = 2131624284;
			
			// aapt resource value: 0x7f0e015d
			public const int numbers_button_6 = 2131624285;
			
			// aapt resource value: 0x7f0e015e
			public const int numbers_button_7 = 2131624286;
			
			// aapt resource value: 0x7f0e015f
			public const int numbers_button_8 = 2131624287;
			
			// aapt resource value: 0x7f0e0160
			public const int numbers_button_9 = 2131624288;
			
			// aapt resource value: 0x7f0e0161
			public const int numbers_cancel = 2131624289;
			
			// aapt resource value: 0x7f0e0162
			public const int numbers_clear = 2131624290;
			
			// aapt resource value: 0x7f0e0163
			public const int numbers_delete = 2131624291;
			
			// aapt resource value: 0x7f0e0164
			public const int numbers_pound = 2131624292;
			
			// aapt resource value: 0x7f0e0165
			public const int numbers_star = 2131624293;
			
			// aapt resource value: 0x7f0e006f
			public const int phoneLabel = 2131624047;
			
			// aapt resource value: 0x7f0e0068
			public const int phoneList = 2131624040;
			
			// aapt resource value: 0x7f0e008d
			public const int phoneNumber = 2131624077;
			
			// aapt resource value: 0x7f0e0070
			public const int phoneTypeLabel = 2131624048;
			
			// aapt resource value: 0x7f0e0166
			public const int phone_number = 2131624294;
			
			// aapt resource value: 0x7f0e0167
			public const int phone_number_type = 2131624295;
			
			// aapt resource value: 0x7f0e0168
			public const int phone_rate = 2131624296;
			
			// aapt resource value: 0x7f0e0050
			public const int picker_subtitle = 2131624016;
			
			// aapt resource value: 0x7f0e008f
			public const int plus_sign = 2131624079;
			
			// aapt resource value: 0x7f0e002f
			public const int productTitle = 2131623983;
			
			// aapt resource value: 0x7f0e0007
			public const int production = 2131623943;
			
			// aapt resource value: 0x7f0e002d
			public const int productsContainer = 2131623981;
			
			// aapt resource value: 0x7f0e007d
			public const int progressContainer = 2131624061;
			
			// aapt resource value: 0x7f0e0020
			public const int quickdial = 2131623968;
			
			// aapt resource value: 0x7f0e0088
			public const int rateDivider = 2131624072;
			
			// aapt resource value: 0x7f0e0072
			public const int rateLabel = 2131624050;
			
			// aapt resource value: 0x7f0e0087
			public const int rateValue = 2131624071;
			
			// aapt resource value: 0x7f0e008c
			public const int ratesContainer = 2131624076;
			
			// aapt resource value: 0x7f0e00fc
			public const int recentDetail_actionbar_contact = 2131624188;
			
			// aapt resource value: 0x7f0e00f9
			public const int recentDetail_actionbar_edit = 2131624185;
			
			// aapt resource value: 0x7f0e00fd
			public const int recentDetail_actionbar_favorite = 2131624189;
			
			// aapt resource value: 0x7f0e00fa
			public const int recent_actionbar_edit_delete = 2131624186;
			
			// aapt resource value: 0x7f0e003d
			public const int recent_call_dateails_item_view_callIcon_imageview = 2131623997;
			
			// aapt resource value: 0x7f0e003e
			public const int recent_call_dateails_item_view_callmessage_textview = 2131623998;
			
			// aapt resource value: 0x7f0e0169
			public const int recent_event_container = 2131624297;
			
			// aapt resource value: 0x7f0e00d0
			public const int recent_list_empty = 2131624144;
			
			// aapt resource value: 0x7f0e016a
			public const int recent_title_txt = 2131624298;
			
			// aapt resource value: 0x7f0e00d5
			public const int recentlist_editview__callicon_image = 2131624149;
			
			// aapt resource value: 0x7f0e00d6
			public const int recentlist_editview__callinfo_text = 2131624150;
			
			// aapt resource value: 0x7f0e00d4
			public const int recentlist_editview__name_text = 2131624148;
			
			// aapt resource value: 0x7f0e00d1
			public const int recentlist_editview_checkbox = 2131624145;
			
			// aapt resource value: 0x7f0e00d3
			public const int recentlist_editview_item_call_headerportrait_image = 2131624147;
			
			// aapt resource value: 0x7f0e00cc
			public const int recentlist_viewCheckAllBox = 2131624140;
			
			// aapt resource value: 0x7f0e00f0
			public const int resend_your_pin_Code = 2131624176;
			
			// aapt resource value: 0x7f0e00ef
			public const int resend_your_pin_code_row = 2131624175;
			
			// aapt resource value: 0x7f0e00ea
			public const int right = 2131624170;
			
			// aapt resource value: 0x7f0e016b
			public const int root = 2131624299;
			
			// aapt resource value: 0x7f0e016c
			public const int root_layout = 2131624300;
			
			// aapt resource value: 0x7f0e0008
			public const int sandbox = 2131623944;
			
			// aapt resource value: 0x7f0e0003
			public const int satellite = 2131623939;
			
			// aapt resource value: 0x7f0e016d
			public const int savvyButton = 2131624301;
			
			// aapt resource value: 0x7f0e016e
			public const int savvyFreeCallCell = 2131624302;
			
			// aapt resource value: 0x7f0e016f
			public const int savvyFreeCallLogo = 2131624303;
			
			// aapt resource value: 0x7f0e0061
			public const int savvyIndicator = 2131624033;
			
			// aapt resource value: 0x7f0e00d9
			public const int savvy_contacts_inviteContacts_btn = 2131624153;
			
			// aapt resource value: 0x7f0e00da
			public const int savvy_contacts_layout_listview = 2131624154;
			
			// aapt resource value: 0x7f0e0170
			public const int savvy_container = 2131624304;
			
			// aapt resource value: 0x7f0e0085
			public const int savvycontacts_button = 2131624069;
			
			// aapt resource value: 0x7f0e0171
			public const int select_all_button = 2131624305;
			
			// aapt resource value: 0x7f0e0172
			public const int select_checkbox = 2131624306;
			
			// aapt resource value: 0x7f0e00dd
			public const int select_country_RelativeLayout = 2131624157;
			
			// aapt resource value: 0x7f0e00de
			public const int select_country_progressbar = 2131624158;
			
			// aapt resource value: 0x7f0e000b
			public const int selectionDetails = 2131623947;
			
			// aapt resource value: 0x7f0e0082
			public const int shaderRelativeLayout = 2131624066;
			
			// aapt resource value: 0x7f0e00e4
			public const int simple_Checkbox = 2131624164;
			
			// aapt resource value: 0x7f0e00e5
			public const int simple_RadioButton = 2131624165;
			
			// aapt resource value: 0x7f0e00e3
			public const int simple_textview = 2131624163;
			
			// aapt resource value: 0x7f0e00c0
			public const int slide3Claim = 2131624128;
			
			// aapt resource value: 0x7f0e00bd
			public const int slideIndicator = 2131624125;
			
			// aapt resource value: 0x7f0e00c1
			public const int slides = 2131624129;
			
			// aapt resource value: 0x7f0e0015
			public const int small = 2131623957;
			
			// aapt resource value: 0x7f0e0034
			public const int sms_btn = 2131623988;
			
			// aapt resource value: 0x7f0e0173
			public const int startIco = 2131624307;
			
			// aapt resource value: 0x7f0e0009
			public const int strict_sandbox = 2131623945;
			
			// aapt resource value: 0x7f0e0174
			public const int subscription_header = 2131624308;
			
			// aapt resource value: 0x7f0e00a2
			public const int talk_time = 2131624098;
			
			// aapt resource value: 0x7f0e0004
			public const int terrain = 2131623940;
			
			// aapt resource value: 0x7f0e00e9
			public const int text = 2131624169;
			
			// aapt resource value: 0x7f0e00ba
			public const int textViewStatus = 2131624122;
			
			// aapt resource value: 0x7f0e00d2
			public const int timeLabel = 2131624146;
			
			// aapt resource value: 0x7f0e0175
			public const int time_txt = 2131624309;
			
			// aapt resource value: 0x7f0e0176
			public const int title_invite_to_call = 2131624310;
			
			// aapt resource value: 0x7f0e0177
			public const int toolbar = 2131624311;
			
			// aapt resource value: 0x7f0e0178
			public const int transparent_layer = 2131624312;
			
			// aapt resource value: 0x7f0e0179
			public const int twitter_invite_linearlayout = 2131624313;
			
			// aapt resource value: 0x7f0e017a
			public const int txtCountry = 2131624314;
			
			// aapt resource value: 0x7f0e017b
			public const int txtRate = 2131624315;
			
			// aapt resource value: 0x7f0e017c
			public const int txtSection = 2131624316;
			
			// aapt resource value: 0x7f0e00e7
			public const int up = 2131624167;
			
			// aapt resource value: 0x7f0e00c7
			public const int update_contact_button = 2131624135;
			
			// aapt resource value: 0x7f0e017d
			public const int verifyNumberCodeField = 2131624317;
			
			// aapt resource value: 0x7f0e017e
			public const int verifyNumberCodeResendpinLabel = 2131624318;
			
			// aapt resource value: 0x7f0e017f
			public const int verifyNumberCodeResendpinRow = 2131624319;
			
			// aapt resource value: 0x7f0e0180
			public const int verifyNumberCodeSetButton = 2131624320;
			
			// aapt resource value: 0x7f0e0181
			public const int verifyNumberCodeTimerLabel = 2131624321;
			
			// aapt resource value: 0x7f0e0182
			public const int verifyNumberCodeTimerRow = 2131624322;
			
			// aapt resource value: 0x7f0e0036
			public const int verify_phone_number = 2131623990;
			
			// aapt resource value: 0x7f0e0183
			public const int view_referrra_code = 2131624323;
			
			// aapt resource value: 0x7f0e0184
			public const int webView = 2131624324;
			
			// aapt resource value: 0x7f0e000d
			public const int wrap_content = 2131623949;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f0a0000
			public const int google_play_services_version = 2131361792;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int account_detail = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int account_home = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int account_menu = 2130903042;
			
			// aapt resource value: 0x7f030051
			public const int activity_balance_check = 2130903121;
			
			// aapt resource value: 0x7f030003
			public const int add_credits_activity = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int add_credits_fragment = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int add_credits_product = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int add_phone_number = 2130903046;
			
			// aapt resource value: 0x7f030052
			public const int AddCreditsActivity = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int AddCreditsCell = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int AddCreditsFragment = 2130903124;
			
			// aapt resource value: 0x7f030007
			public const int all_contacts_view = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int balance_check_activity = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int balance_check_vc = 2130903049;
			
			// aapt resource value: 0x7f030055
			public const int BalanceCheckVC = 2130903125;
			
			// aapt resource value: 0x7f03000a
			public const int call_details_layout = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int call_details_layout_item_view = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int callerid_activity = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int com_facebook_friendpickerfragment = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int com_facebook_login_activity_layout = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int com_facebook_picker_activity_circle_row = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int com_facebook_picker_checkbox = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int com_facebook_picker_image = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int com_facebook_picker_list_row = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int com_facebook_picker_list_section_header = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int com_facebook_picker_search_box = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int com_facebook_picker_title_bar = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int com_facebook_picker_title_bar_stub = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int com_facebook_placepickerfragment = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int com_facebook_placepickerfragment_list_row = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int com_facebook_search_bar_layout = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int com_facebook_tooltip_bubble = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int com_facebook_usersettingsfragment = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int contact_detail_address_item = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int contact_detail_email_item = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int contact_detail_header = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int contact_detail_info_layout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int contact_detail_layout = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int contact_detail_phone_item = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int contact_edit_item = 2130903074;
			
			// aapt resource value: 0x7f030056
			public const int contact_list = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int contact_list_layout = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int ContactDetailHeaderFragment = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int ContactDetailInfoEventItem = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int ContactDetailInfoFragment = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int ContactDetailPhoneCell = 2130903131;
			
			// aapt resource value: 0x7f030023
			public const int contacts_favorite_item = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int contacts_favorite_view = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int contacts_listview_item = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int contacts_listview_layout = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int contacts_main_view = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int country_rates_activity = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int country_rates_destination = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int country_rates_fragment = 2130903082;
			
			// aapt resource value: 0x7f03005c
			public const int CountryDestinationCell = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int CountryRatesActivity = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int CountryRatesFragment = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int CountryRow = 2130903135;
			
			// aapt resource value: 0x7f03002b
			public const int dial_activity = 2130903083;
			
			// aapt resource value: 0x7f030060
			public const int DialPad = 2130903136;
			
			// aapt resource value: 0x7f03002c
			public const int dialpad_call_flow_activity = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int dialpad_vc = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int DialTest = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int direct_call_flow_activity = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int earn_free_credits = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int edit_contact_layout = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int end_call_vc = 2130903090;
			
			// aapt resource value: 0x7f030061
			public const int fragment_account = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int fragment_account_detail = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int fragment_savvy_contacts = 2130903139;
			
			// aapt resource value: 0x7f030033
			public const int in_call_activity = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int in_call_vc = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int invite_contacts_fragment = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int invite_contacts_layout = 2130903094;
			
			// aapt resource value: 0x7f030064
			public const int InviteActivityView = 2130903140;
			
			// aapt resource value: 0x7f030037
			public const int keypad_activity = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int keypad_vc = 2130903096;
			
			// aapt resource value: 0x7f030065
			public const int KeypadActivity = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int KeypadVC = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int ListSectionHeader = 2130903143;
			
			// aapt resource value: 0x7f030039
			public const int loading = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int loadingimage = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int loadingprogress = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int main_tabhost = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int onboarding_activity = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int recent_detail_event_item = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int recent_detail_header_non_contact = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int recent_detail_layout = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int recent_detail_phone_item = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int recent_list_fragment = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int recent_list_item = 2130903107;
			
			// aapt resource value: 0x7f030068
			public const int RecentDetail = 2130903144;
			
			// aapt resource value: 0x7f030044
			public const int recentlist_editview_item = 2130903108;
			
			// aapt resource value: 0x7f030069
			public const int RecentPagerDetailEventItem = 2130903145;
			
			// aapt resource value: 0x7f030045
			public const int referral_code_activity = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int savvy_contacts_layout = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int savvy_main_activity = 2130903111;
			
			// aapt resource value: 0x7f03006a
			public const int SavvyMain = 2130903146;
			
			// aapt resource value: 0x7f030048
			public const int select_country_activity = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int select_country_header_item = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int select_country_item = 2130903114;
			
			// aapt resource value: 0x7f03006b
			public const int selectcontacts = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int SelectCountry = 2130903148;
			
			// aapt resource value: 0x7f03004b
			public const int simple_textview_checkbox = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int simple_textview_radiobutton = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int SimpleFramgetActivity = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int tooltip_default = 2130903118;
			
			// aapt resource value: 0x7f03006d
			public const int verify_number = 2130903149;
			
			// aapt resource value: 0x7f03004f
			public const int verify_phone_number_activity = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int web_view_activity = 2130903120;
			
			// aapt resource value: 0x7f03006e
			public const int WebView = 2130903150;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f0d000a
			public const int account = 2131558410;
			
			// aapt resource value: 0x7f0d0000
			public const int account_actionbar_menu = 2131558400;
			
			// aapt resource value: 0x7f0d000b
			public const int callerid_menu = 2131558411;
			
			// aapt resource value: 0x7f0d0001
			public const int calling_rates_detail_menu = 2131558401;
			
			// aapt resource value: 0x7f0d000c
			public const int contact_list_menu = 2131558412;
			
			// aapt resource value: 0x7f0d000d
			public const int contact_list_menu_unselectall = 2131558413;
			
			// aapt resource value: 0x7f0d0002
			public const int contacts_actionbar_menu = 2131558402;
			
			// aapt resource value: 0x7f0d000e
			public const int CountryRatesActivityOptionsMenu = 2131558414;
			
			// aapt resource value: 0x7f0d0003
			public const int edit_contact_actionbar_menu = 2131558403;
			
			// aapt resource value: 0x7f0d000f
			public const int edit_menu_actions = 2131558415;
			
			// aapt resource value: 0x7f0d0004
			public const int invite_menu = 2131558404;
			
			// aapt resource value: 0x7f0d0005
			public const int OnlyEdit_actionBar = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int recent_actionbar_edit = 2131558406;
			
			// aapt resource value: 0x7f0d0007
			public const int recent_actionbar_menu = 2131558407;
			
			// aapt resource value: 0x7f0d0010
			public const int RecentDetail = 2131558416;
			
			// aapt resource value: 0x7f0d0008
			public const int recentDetail_actionbar_menu = 2131558408;
			
			// aapt resource value: 0x7f0d0011
			public const int SearchActionBar = 2131558417;
			
			// aapt resource value: 0x7f0d0009
			public const int select_country_menu = 2131558409;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f06000c
			public const int dtmf_0 = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int dtmf_1 = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int dtmf_2 = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int dtmf_3 = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int dtmf_4 = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int dtmf_5 = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int dtmf_6 = 2131099666;
			
			// aapt resource value: 0x7f060013
			public const int dtmf_7 = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int dtmf_8 = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int dtmf_9 = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int dtmf_pound = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int dtmf_star = 2131099671;
			
			// aapt resource value: 0x7f060000
			public const int dtmf_dd_200ms_40 = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int dtmf_dd_200ms_95 = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int dtmf_ddd_600ms_75 = 2131099650;
			
			// aapt resource value: 0x7f060006
			public const int fail_tone = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int high = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int low = 2131099656;
			
			// aapt resource value: 0x7f060003
			public const int ring_tone_a2a = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int ring_tone_pstn = 2131099652;
			
			// aapt resource value: 0x7f060009
			public const int ringback = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int ringback_a2a = 2131099658;
			
			// aapt resource value: 0x7f060005
			public const int ringback_tone_us = 2131099653;
			
			// aapt resource value: 0x7f06000b
			public const int ringtone = 2131099659;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f09004d
			public const int ADDRESS = 2131296333;
			
			// aapt resource value: 0x7f0900d4
			public const int ATextMessage = 2131296468;
			
			// aapt resource value: 0x7f090073
			public const int Account = 2131296371;
			
			// aapt resource value: 0x7f090074
			public const int AccountLowerCase = 2131296372;
			
			// aapt resource value: 0x7f09012b
			public const int AccountTitle = 2131296555;
			
			// aapt resource value: 0x7f090075
			public const int ActionBeforeRestarting = 2131296373;
			
			// aapt resource value: 0x7f090128
			public const int Add0499Credits = 2131296552;
			
			// aapt resource value: 0x7f090129
			public const int Add0999Credits = 2131296553;
			
			// aapt resource value: 0x7f09012a
			public const int Add1999Credits = 2131296554;
			
			// aapt resource value: 0x7f090070
			public const int AddAnewContact = 2131296368;
			
			// aapt resource value: 0x7f090076
			public const int AddCallCredits = 2131296374;
			
			// aapt resource value: 0x7f09006c
			public const int AddContact = 2131296364;
			
			// aapt resource value: 0x7f090065
			public const int AddContacts = 2131296357;
			
			// aapt resource value: 0x7f090077
			public const int AddCredits = 2131296375;
			
			// aapt resource value: 0x7f090066
			public const int AddNewData = 2131296358;
			
			// aapt resource value: 0x7f090063
			public const int AddOrganisation = 2131296355;
			
			// aapt resource value: 0x7f09006d
			public const int AddToContact = 2131296365;
			
			// aapt resource value: 0x7f0900c8
			public const int Add_Another_Number = 2131296456;
			
			// aapt resource value: 0x7f090041
			public const int Add_Favorites = 2131296321;
			
			// aapt resource value: 0x7f0900c9
			public const int Add_Phone_Number = 2131296457;
			
			// aapt resource value: 0x7f09009d
			public const int Add_phone_number = 2131296413;
			
			// aapt resource value: 0x7f0900d3
			public const int AnAutomatedCall = 2131296467;
			
			// aapt resource value: 0x7f090100
			public const int Answer = 2131296512;
			
			// aapt resource value: 0x7f0900e4
			public const int Answered = 2131296484;
			
			// aapt resource value: 0x7f09001b
			public const int ApplicationName = 2131296283;
			
			// aapt resource value: 0x7f090078
			public const int BalanceText = 2131296376;
			
			// aapt resource value: 0x7f090079
			public const int BalanceValue = 2131296377;
			
			// aapt resource value: 0x7f09007a
			public const int BuyCreditsDescription = 2131296378;
			
			// aapt resource value: 0x7f09007b
			public const int Cache = 2131296379;
			
			// aapt resource value: 0x7f090037
			public const int Call = 2131296311;
			
			// aapt resource value: 0x7f09012c
			public const int CallAddContactMsg = 2131296556;
			
			// aapt resource value: 0x7f09012d
			public const int CallAddContactOption1 = 2131296557;
			
			// aapt resource value: 0x7f09012e
			public const int CallAddContactOption2 = 2131296558;
			
			// aapt resource value: 0x7f0900f7
			public const int CallAgain = 2131296503;
			
			// aapt resource value: 0x7f0900d5
			public const int CallForFreeViaSavvy = 2131296469;
			
			// aapt resource value: 0x7f0900e8
			public const int CallRejected = 2131296488;
			
			// aapt resource value: 0x7f09007c
			public const int CallingRates = 2131296380;
			
			// aapt resource value: 0x7f090112
			public const int Cancel = 2131296530;
			
			// aapt resource value: 0x7f0900dd
			public const int Cancelled = 2131296477;
			
			// aapt resource value: 0x7f090113
			public const int CannotConnectServer = 2131296531;
			
			// aapt resource value: 0x7f0900ab
			public const int CannotMakePurchase = 2131296427;
			
			// aapt resource value: 0x7f09010f
			public const int CheckNumber = 2131296527;
			
			// aapt resource value: 0x7f09007d
			public const int ClearAccount = 2131296381;
			
			// aapt resource value: 0x7f090080
			public const int ClearActionConfirmation = 2131296384;
			
			// aapt resource value: 0x7f090081
			public const int ClearCache = 2131296385;
			
			// aapt resource value: 0x7f09007e
			public const int ClearFacebookAccount = 2131296382;
			
			// aapt resource value: 0x7f09012f
			public const int ClearNumber = 2131296559;
			
			// aapt resource value: 0x7f090082
			public const int ClearRecentCalls = 2131296386;
			
			// aapt resource value: 0x7f09007f
			public const int ClearTwitterAccount = 2131296383;
			
			// aapt resource value: 0x7f09011f
			public const int Close = 2131296543;
			
			// aapt resource value: 0x7f090124
			public const int Connecting = 2131296548;
			
			// aapt resource value: 0x7f090043
			public const int Contacts = 2131296323;
			
			// aapt resource value: 0x7f090130
			public const int ContactsTitle = 2131296560;
			
			// aapt resource value: 0x7f09006e
			public const int CreateContact = 2131296366;
			
			// aapt resource value: 0x7f0900ff
			public const int Decline = 2131296511;
			
			// aapt resource value: 0x7f090131
			public const int Delete = 2131296561;
			
			// aapt resource value: 0x7f090132
			public const int Dial = 2131296562;
			
			// aapt resource value: 0x7f0900a2
			public const int DialNumbers = 2131296418;
			
			// aapt resource value: 0x7f090071
			public const int Dismiss = 2131296369;
			
			// aapt resource value: 0x7f0900f1
			public const int DollarAmount = 2131296497;
			
			// aapt resource value: 0x7f090064
			public const int Done = 2131296356;
			
			// aapt resource value: 0x7f090115
			public const int DuplicatePhoneNumber = 2131296533;
			
			// aapt resource value: 0x7f09004b
			public const int EMAIL = 2131296331;
			
			// aapt resource value: 0x7f090038
			public const int Edit = 2131296312;
			
			// aapt resource value: 0x7f0900b3
			public const int Email = 2131296435;
			
			// aapt resource value: 0x7f0900e5
			public const int Ended = 2131296485;
			
			// aapt resource value: 0x7f090083
			public const int EnterReferralCode = 2131296387;
			
			// aapt resource value: 0x7f0900cc
			public const int EnterYourPin = 2131296460;
			
			// aapt resource value: 0x7f0900ec
			public const int Error = 2131296492;
			
			// aapt resource value: 0x7f09010e
			public const int ErrorWhilePosting = 2131296526;
			
			// aapt resource value: 0x7f0900b5
			public const int Facebook = 2131296437;
			
			// aapt resource value: 0x7f090084
			public const int FacebookAccountLowerCase = 2131296388;
			
			// aapt resource value: 0x7f090133
			public const int FailedConnectInternet = 2131296563;
			
			// aapt resource value: 0x7f0900fa
			public const int FailedConnectInternet_ = 2131296506;
			
			// aapt resource value: 0x7f0900f6
			public const int FailedGetAccountInfo = 2131296502;
			
			// aapt resource value: 0x7f0900fc
			public const int FailedRetrieveAccountInfo = 2131296508;
			
			// aapt resource value: 0x7f0900fb
			public const int FailedRetrieveCallingRate = 2131296507;
			
			// aapt resource value: 0x7f090123
			public const int FailedToConnectSavvy = 2131296547;
			
			// aapt resource value: 0x7f090040
			public const int FavoriteMsg = 2131296320;
			
			// aapt resource value: 0x7f0900fe
			public const int FavoritesHeader = 2131296510;
			
			// aapt resource value: 0x7f090085
			public const int FeedbackAndSupport = 2131296389;
			
			// aapt resource value: 0x7f0900a3
			public const int FindContacts = 2131296419;
			
			// aapt resource value: 0x7f090061
			public const int FirstName = 2131296353;
			
			// aapt resource value: 0x7f0900d6
			public const int Free = 2131296470;
			
			// aapt resource value: 0x7f09010a
			public const int FreeCallFailed = 2131296522;
			
			// aapt resource value: 0x7f0900ba
			public const int FromYourAddressBook = 2131296442;
			
			// aapt resource value: 0x7f090048
			public const int Fromyouraddressbook = 2131296328;
			
			// aapt resource value: 0x7f090134
			public const int General_Cancel = 2131296564;
			
			// aapt resource value: 0x7f090135
			public const int General_Failed = 2131296565;
			
			// aapt resource value: 0x7f090086
			public const int GetFreeCredit = 2131296390;
			
			// aapt resource value: 0x7f090087
			public const int GetFrom = 2131296391;
			
			// aapt resource value: 0x7f090088
			public const int GiveFreeCredit = 2131296392;
			
			// aapt resource value: 0x7f090101
			public const int Hangup = 2131296513;
			
			// aapt resource value: 0x7f090136
			public const int Header_Add = 2131296566;
			
			// aapt resource value: 0x7f090137
			public const int Header_SelectContacts = 2131296567;
			
			// aapt resource value: 0x7f09001a
			public const int Hello = 2131296282;
			
			// aapt resource value: 0x7f090138
			public const int Hint_SearchTitleId = 2131296568;
			
			// aapt resource value: 0x7f0900d9
			public const int IncomingCall = 2131296473;
			
			// aapt resource value: 0x7f0900ae
			public const int Info = 2131296430;
			
			// aapt resource value: 0x7f0900e9
			public const int InvalidNumberFormat = 2131296489;
			
			// aapt resource value: 0x7f09011e
			public const int InvalidReferralCode = 2131296542;
			
			// aapt resource value: 0x7f090104
			public const int InviteEmailBody = 2131296516;
			
			// aapt resource value: 0x7f090103
			public const int InviteEmailSubject = 2131296515;
			
			// aapt resource value: 0x7f0900b8
			public const int InviteEmails = 2131296440;
			
			// aapt resource value: 0x7f090106
			public const int InviteFacebookText = 2131296518;
			
			// aapt resource value: 0x7f090045
			public const int InviteFriends = 2131296325;
			
			// aapt resource value: 0x7f0900a4
			public const int InviteFriendsForFreeCredit = 2131296420;
			
			// aapt resource value: 0x7f090139
			public const int InviteFriendsToSavvyBeforeMarch15 = 2131296569;
			
			// aapt resource value: 0x7f0900b7
			public const int InvitePhoneNumbers = 2131296439;
			
			// aapt resource value: 0x7f090105
			public const int InviteSMSText = 2131296517;
			
			// aapt resource value: 0x7f0900ac
			public const int InviteToCallForFree = 2131296428;
			
			// aapt resource value: 0x7f09006f
			public const int InviteToGetCredits = 2131296367;
			
			// aapt resource value: 0x7f090107
			public const int InviteTwitterText = 2131296519;
			
			// aapt resource value: 0x7f09013a
			public const int Invite_Cancelled_Request = 2131296570;
			
			// aapt resource value: 0x7f09013b
			public const int Invite_Email_Message_With_InviteCode = 2131296571;
			
			// aapt resource value: 0x7f09013c
			public const int Invite_Email_Subject = 2131296572;
			
			// aapt resource value: 0x7f09013d
			public const int Invite_Facebook_Invite_Text = 2131296573;
			
			// aapt resource value: 0x7f09013e
			public const int Invite_Failed_Request = 2131296574;
			
			// aapt resource value: 0x7f09013f
			public const int Invite_Invitation_Sent = 2131296575;
			
			// aapt resource value: 0x7f090140
			public const int Invite_Message_With_InviteCode = 2131296576;
			
			// aapt resource value: 0x7f090141
			public const int Invite_Title = 2131296577;
			
			// aapt resource value: 0x7f090142
			public const int Invite_Twitter_Invite_Text = 2131296578;
			
			// aapt resource value: 0x7f0900c6
			public const int InvitesSent = 2131296454;
			
			// aapt resource value: 0x7f090062
			public const int LastName = 2131296354;
			
			// aapt resource value: 0x7f0900f5
			public const int LikeAddMoreCredits = 2131296501;
			
			// aapt resource value: 0x7f0900e7
			public const int LineIsBusy = 2131296487;
			
			// aapt resource value: 0x7f0900d7
			public const int LocationUnknown = 2131296471;
			
			// aapt resource value: 0x7f09004a
			public const int MOBILE = 2131296330;
			
			// aapt resource value: 0x7f0900b1
			public const int MakeYourFirstFreeCall = 2131296433;
			
			// aapt resource value: 0x7f090143
			public const int Make_purchase = 2131296579;
			
			// aapt resource value: 0x7f090089
			public const int ManageAccount = 2131296393;
			
			// aapt resource value: 0x7f0900b4
			public const int Messages = 2131296436;
			
			// aapt resource value: 0x7f0900db
			public const int MissedCall = 2131296475;
			
			// aapt resource value: 0x7f0900de
			public const int MissedSavvyCall = 2131296478;
			
			// aapt resource value: 0x7f090126
			public const int NetworkIssue = 2131296550;
			
			// aapt resource value: 0x7f090052
			public const int NewContacts = 2131296338;
			
			// aapt resource value: 0x7f0900a5
			public const int Next = 2131296421;
			
			// aapt resource value: 0x7f0900e6
			public const int NoAnswer = 2131296486;
			
			// aapt resource value: 0x7f090120
			public const int NoInternet = 2131296544;
			
			// aapt resource value: 0x7f090072
			public const int NoMinutesLeft = 2131296370;
			
			// aapt resource value: 0x7f0900f2
			public const int NoName = 2131296498;
			
			// aapt resource value: 0x7f0900b0
			public const int NoRecentCall = 2131296432;
			
			// aapt resource value: 0x7f0900eb
			public const int NoRoute = 2131296491;
			
			// aapt resource value: 0x7f090121
			public const int NotConnectedToInternet = 2131296545;
			
			// aapt resource value: 0x7f090114
			public const int NotValidNumber = 2131296532;
			
			// aapt resource value: 0x7f0900f4
			public const int NumberMinutesLeft = 2131296500;
			
			// aapt resource value: 0x7f090119
			public const int NumberNotFound = 2131296537;
			
			// aapt resource value: 0x7f0900b9
			public const int NumberOfContacts = 2131296441;
			
			// aapt resource value: 0x7f0900da
			public const int NumberOfIncomingCalls = 2131296474;
			
			// aapt resource value: 0x7f0900df
			public const int NumberOfMinute = 2131296479;
			
			// aapt resource value: 0x7f0900e1
			public const int NumberOfMinuteAvailable = 2131296481;
			
			// aapt resource value: 0x7f0900e0
			public const int NumberOfMinutes = 2131296480;
			
			// aapt resource value: 0x7f0900e2
			public const int NumberOfMinutesAvailable = 2131296482;
			
			// aapt resource value: 0x7f0900dc
			public const int NumberOfMissedCalls = 2131296476;
			
			// aapt resource value: 0x7f0900d8
			public const int NumberOfOutgoingCalls = 2131296472;
			
			// aapt resource value: 0x7f090110
			public const int NumberOnList = 2131296528;
			
			// aapt resource value: 0x7f0900bd
			public const int NumberSelected = 2131296445;
			
			// aapt resource value: 0x7f0900a6
			public const int OBSlide1 = 2131296422;
			
			// aapt resource value: 0x7f0900a7
			public const int OBSlide2 = 2131296423;
			
			// aapt resource value: 0x7f0900a8
			public const int OBSlide3 = 2131296424;
			
			// aapt resource value: 0x7f0900a9
			public const int OBSlide3Claim = 2131296425;
			
			// aapt resource value: 0x7f09016b
			public const int OnboardingSettingUp = 2131296619;
			
			// aapt resource value: 0x7f09016c
			public const int OnboardingWelcome = 2131296620;
			
			// aapt resource value: 0x7f0900f3
			public const int OneMinuteLeft = 2131296499;
			
			// aapt resource value: 0x7f090049
			public const int PHONE = 2131296329;
			
			// aapt resource value: 0x7f0900f0
			public const int PennyAmount = 2131296496;
			
			// aapt resource value: 0x7f0900ef
			public const int PerMin = 2131296495;
			
			// aapt resource value: 0x7f09009b
			public const int PhoneNumbers = 2131296411;
			
			// aapt resource value: 0x7f0900cb
			public const int Phone_Number = 2131296459;
			
			// aapt resource value: 0x7f09011a
			public const int PinExpired = 2131296538;
			
			// aapt resource value: 0x7f090118
			public const int PinNotMatch = 2131296536;
			
			// aapt resource value: 0x7f09010d
			public const int PleaseShareNextTime = 2131296525;
			
			// aapt resource value: 0x7f09010b
			public const int Posted = 2131296523;
			
			// aapt resource value: 0x7f090144
			public const int ProgressHUD_Tilte_OK = 2131296580;
			
			// aapt resource value: 0x7f090145
			public const int Purchase_Failed = 2131296581;
			
			// aapt resource value: 0x7f0900ca
			public const int Random_Savvy_number = 2131296458;
			
			// aapt resource value: 0x7f09008a
			public const int Rates = 2131296394;
			
			// aapt resource value: 0x7f09008b
			public const int RatesLegend = 2131296395;
			
			// aapt resource value: 0x7f090116
			public const int ReachedNumberLimit = 2131296534;
			
			// aapt resource value: 0x7f09004e
			public const int Recent = 2131296334;
			
			// aapt resource value: 0x7f09008c
			public const int RecentCalls = 2131296396;
			
			// aapt resource value: 0x7f090146
			public const int RecentsTitle = 2131296582;
			
			// aapt resource value: 0x7f090127
			public const int Reconnect = 2131296551;
			
			// aapt resource value: 0x7f090125
			public const int Reconnecting = 2131296549;
			
			// aapt resource value: 0x7f09008d
			public const int Redeem = 2131296397;
			
			// aapt resource value: 0x7f09008e
			public const int ReferralCode = 2131296398;
			
			// aapt resource value: 0x7f09011c
			public const int Registering = 2131296540;
			
			// aapt resource value: 0x7f09011b
			public const int RequestTimedOut = 2131296539;
			
			// aapt resource value: 0x7f0900cf
			public const int ResendYourPin = 2131296463;
			
			// aapt resource value: 0x7f0900af
			public const int ResolvingLocation = 2131296431;
			
			// aapt resource value: 0x7f09008f
			public const int RestartSavvy = 2131296399;
			
			// aapt resource value: 0x7f0900e3
			public const int Ringing = 2131296483;
			
			// aapt resource value: 0x7f0900bb
			public const int SEND = 2131296443;
			
			// aapt resource value: 0x7f0900cd
			public const int SMS = 2131296461;
			
			// aapt resource value: 0x7f0900bc
			public const int Save = 2131296444;
			
			// aapt resource value: 0x7f0900ee
			public const int Savvy = 2131296494;
			
			// aapt resource value: 0x7f09009f
			public const int Savvy_Contacts = 2131296415;
			
			// aapt resource value: 0x7f090147
			public const int Savvy_User = 2131296583;
			
			// aapt resource value: 0x7f090039
			public const int Search = 2131296313;
			
			// aapt resource value: 0x7f0900ad
			public const int SearchContacts = 2131296429;
			
			// aapt resource value: 0x7f090090
			public const int SearchCountry = 2131296400;
			
			// aapt resource value: 0x7f090051
			public const int SelectAll = 2131296337;
			
			// aapt resource value: 0x7f090067
			public const int SelectContact = 2131296359;
			
			// aapt resource value: 0x7f090091
			public const int SelectCountry = 2131296401;
			
			// aapt resource value: 0x7f090111
			public const int Send = 2131296529;
			
			// aapt resource value: 0x7f090148
			public const int SendingInvites = 2131296584;
			
			// aapt resource value: 0x7f090109
			public const int ServerInfo = 2131296521;
			
			// aapt resource value: 0x7f090122
			public const int ServerNotReachable = 2131296546;
			
			// aapt resource value: 0x7f0900aa
			public const int Start = 2131296426;
			
			// aapt resource value: 0x7f09011d
			public const int Success = 2131296541;
			
			// aapt resource value: 0x7f090092
			public const int SwitchServer = 2131296402;
			
			// aapt resource value: 0x7f090093
			public const int SwitchServerCaution = 2131296403;
			
			// aapt resource value: 0x7f090149
			public const int Sync = 2131296585;
			
			// aapt resource value: 0x7f090094
			public const int TermsAndPrivacy = 2131296404;
			
			// aapt resource value: 0x7f09010c
			public const int ThankYouForSharing = 2131296524;
			
			// aapt resource value: 0x7f090117
			public const int TooManyVerificationCalls = 2131296535;
			
			// aapt resource value: 0x7f0900f8
			public const int TryLater = 2131296504;
			
			// aapt resource value: 0x7f0900b6
			public const int Twitter = 2131296438;
			
			// aapt resource value: 0x7f090095
			public const int TwitterAccountLowerCase = 2131296405;
			
			// aapt resource value: 0x7f0900ea
			public const int UnallocatedNumber = 2131296490;
			
			// aapt resource value: 0x7f0900f9
			public const int Unknown = 2131296505;
			
			// aapt resource value: 0x7f0900ed
			public const int UnknownSomeone = 2131296493;
			
			// aapt resource value: 0x7f090102
			public const int Unlimited = 2131296514;
			
			// aapt resource value: 0x7f0900fd
			public const int Unmute = 2131296509;
			
			// aapt resource value: 0x7f090053
			public const int UnselectAll = 2131296339;
			
			// aapt resource value: 0x7f090054
			public const int UpdateExisting = 2131296340;
			
			// aapt resource value: 0x7f090096
			public const int UserNameHint = 2131296406;
			
			// aapt resource value: 0x7f0900d0
			public const int Verify_Phone_number = 2131296464;
			
			// aapt resource value: 0x7f090097
			public const int VersionInfo = 2131296407;
			
			// aapt resource value: 0x7f090108
			public const int VersionNumber = 2131296520;
			
			// aapt resource value: 0x7f0900ce
			public const int Voice = 2131296462;
			
			// aapt resource value: 0x7f09004c
			public const int WORK = 2131296332;
			
			// aapt resource value: 0x7f0900d1
			public const int WaitingForPin = 2131296465;
			
			// aapt resource value: 0x7f090098
			public const int WantToGetFreeCredit = 2131296408;
			
			// aapt resource value: 0x7f09014a
			public const int Warning = 2131296586;
			
			// aapt resource value: 0x7f0900b2
			public const int WeGiveAway50C = 2131296434;
			
			// aapt resource value: 0x7f0900d2
			public const int YouWillReceivePin = 2131296466;
			
			// aapt resource value: 0x7f09014b
			public const int You_are_not_connected_to_our_servers = 2131296587;
			
			// aapt resource value: 0x7f090099
			public const int YourAccount = 2131296409;
			
			// aapt resource value: 0x7f09009a
			public const int YourFirstCallIsFree = 2131296410;
			
			// aapt resource value: 0x7f090046
			public const int YourReferralCodeIs = 2131296326;
			
			// aapt resource value: 0x7f09009c
			public const int Your_Caller_ID = 2131296412;
			
			// aapt resource value: 0x7f09014c
			public const int add_credits = 2131296588;
			
			// aapt resource value: 0x7f09003f
			public const int add_favorite_contacts = 2131296319;
			
			// aapt resource value: 0x7f09006a
			public const int add_more_credits_to_continue_your_call = 2131296362;
			
			// aapt resource value: 0x7f09003e
			public const int add_to_contacts = 2131296318;
			
			// aapt resource value: 0x7f09014e
			public const int balance_template = 2131296590;
			
			// aapt resource value: 0x7f09014f
			public const int call_cannot_be_left_empty = 2131296591;
			
			// aapt resource value: 0x7f090059
			public const int call_ended = 2131296345;
			
			// aapt resource value: 0x7f0900c7
			public const int callerid_description = 2131296455;
			
			// aapt resource value: 0x7f090057
			public const int calling_rate = 2131296343;
			
			// aapt resource value: 0x7f09002b
			public const int com_facebook_choose_friends = 2131296299;
			
			// aapt resource value: 0x7f09001c
			public const int com_facebook_dialogloginactivity_ok_button = 2131296284;
			
			// aapt resource value: 0x7f09002f
			public const int com_facebook_internet_permission_error_message = 2131296303;
			
			// aapt resource value: 0x7f09002e
			public const int com_facebook_internet_permission_error_title = 2131296302;
			
			// aapt resource value: 0x7f09002d
			public const int com_facebook_loading = 2131296301;
			
			// aapt resource value: 0x7f090022
			public const int com_facebook_loginview_cancel_action = 2131296290;
			
			// aapt resource value: 0x7f09001e
			public const int com_facebook_loginview_log_in_button = 2131296286;
			
			// aapt resource value: 0x7f090021
			public const int com_facebook_loginview_log_out_action = 2131296289;
			
			// aapt resource value: 0x7f09001d
			public const int com_facebook_loginview_log_out_button = 2131296285;
			
			// aapt resource value: 0x7f09001f
			public const int com_facebook_loginview_logged_in_as = 2131296287;
			
			// aapt resource value: 0x7f090020
			public const int com_facebook_loginview_logged_in_using_facebook = 2131296288;
			
			// aapt resource value: 0x7f090023
			public const int com_facebook_logo_content_description = 2131296291;
			
			// aapt resource value: 0x7f09002c
			public const int com_facebook_nearby = 2131296300;
			
			// aapt resource value: 0x7f09002a
			public const int com_facebook_picker_done_button_text = 2131296298;
			
			// aapt resource value: 0x7f090028
			public const int com_facebook_placepicker_subtitle_catetory_only_format = 2131296296;
			
			// aapt resource value: 0x7f090027
			public const int com_facebook_placepicker_subtitle_format = 2131296295;
			
			// aapt resource value: 0x7f090029
			public const int com_facebook_placepicker_subtitle_were_here_only_format = 2131296297;
			
			// aapt resource value: 0x7f090032
			public const int com_facebook_requesterror_password_changed = 2131296306;
			
			// aapt resource value: 0x7f090034
			public const int com_facebook_requesterror_permissions = 2131296308;
			
			// aapt resource value: 0x7f090033
			public const int com_facebook_requesterror_reconnect = 2131296307;
			
			// aapt resource value: 0x7f090031
			public const int com_facebook_requesterror_relogin = 2131296305;
			
			// aapt resource value: 0x7f090030
			public const int com_facebook_requesterror_web_login = 2131296304;
			
			// aapt resource value: 0x7f090035
			public const int com_facebook_tooltip_default = 2131296309;
			
			// aapt resource value: 0x7f090024
			public const int com_facebook_usersettingsfragment_log_in_button = 2131296292;
			
			// aapt resource value: 0x7f090025
			public const int com_facebook_usersettingsfragment_logged_in = 2131296293;
			
			// aapt resource value: 0x7f090026
			public const int com_facebook_usersettingsfragment_not_logged_in = 2131296294;
			
			// aapt resource value: 0x7f09000b
			public const int common_google_play_services_enable_button = 2131296267;
			
			// aapt resource value: 0x7f09000a
			public const int common_google_play_services_enable_text = 2131296266;
			
			// aapt resource value: 0x7f090009
			public const int common_google_play_services_enable_title = 2131296265;
			
			// aapt resource value: 0x7f090004
			public const int common_google_play_services_error_notification_requested_by_msg = 2131296260;
			
			// aapt resource value: 0x7f090008
			public const int common_google_play_services_install_button = 2131296264;
			
			// aapt resource value: 0x7f090006
			public const int common_google_play_services_install_text_phone = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int common_google_play_services_install_text_tablet = 2131296263;
			
			// aapt resource value: 0x7f090005
			public const int common_google_play_services_install_title = 2131296261;
			
			// aapt resource value: 0x7f090011
			public const int common_google_play_services_invalid_account_text = 2131296273;
			
			// aapt resource value: 0x7f090010
			public const int common_google_play_services_invalid_account_title = 2131296272;
			
			// aapt resource value: 0x7f090003
			public const int common_google_play_services_needs_enabling_title = 2131296259;
			
			// aapt resource value: 0x7f09000f
			public const int common_google_play_services_network_error_text = 2131296271;
			
			// aapt resource value: 0x7f09000e
			public const int common_google_play_services_network_error_title = 2131296270;
			
			// aapt resource value: 0x7f090001
			public const int common_google_play_services_notification_needs_installation_title = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int common_google_play_services_notification_needs_update_title = 2131296258;
			
			// aapt resource value: 0x7f090000
			public const int common_google_play_services_notification_ticker = 2131296256;
			
			// aapt resource value: 0x7f090012
			public const int common_google_play_services_unknown_issue = 2131296274;
			
			// aapt resource value: 0x7f090015
			public const int common_google_play_services_unsupported_date_text = 2131296277;
			
			// aapt resource value: 0x7f090014
			public const int common_google_play_services_unsupported_text = 2131296276;
			
			// aapt resource value: 0x7f090013
			public const int common_google_play_services_unsupported_title = 2131296275;
			
			// aapt resource value: 0x7f090016
			public const int common_google_play_services_update_button = 2131296278;
			
			// aapt resource value: 0x7f09000d
			public const int common_google_play_services_update_text = 2131296269;
			
			// aapt resource value: 0x7f09000c
			public const int common_google_play_services_update_title = 2131296268;
			
			// aapt resource value: 0x7f090017
			public const int common_signin_button_text = 2131296279;
			
			// aapt resource value: 0x7f090018
			public const int common_signin_button_text_long = 2131296280;
			
			// aapt resource value: 0x7f090150
			public const int contact_no_number = 2131296592;
			
			// aapt resource value: 0x7f09005a
			public const int contacting = 2131296346;
			
			// aapt resource value: 0x7f09003a
			public const int contacts_allcontacts_btn = 2131296314;
			
			// aapt resource value: 0x7f09003c
			public const int contacts_favorites = 2131296316;
			
			// aapt resource value: 0x7f09003d
			public const int contacts_frequently_contacted = 2131296317;
			
			// aapt resource value: 0x7f09003b
			public const int contacts_savvycontacts_btn = 2131296315;
			
			// aapt resource value: 0x7f09006b
			public const int continue_Call = 2131296363;
			
			// aapt resource value: 0x7f090151
			public const int country_calling_rates = 2131296593;
			
			// aapt resource value: 0x7f090152
			public const int credit = 2131296594;
			
			// aapt resource value: 0x7f090068
			public const int default_contry_name = 2131296360;
			
			// aapt resource value: 0x7f090153
			public const int delete_number_error_dupilcate = 2131296595;
			
			// aapt resource value: 0x7f090154
			public const int deselect_all = 2131296596;
			
			// aapt resource value: 0x7f090155
			public const int error_add_number_too_many_failure = 2131296597;
			
			// aapt resource value: 0x7f090156
			public const int error_alert_title = 2131296598;
			
			// aapt resource value: 0x7f090157
			public const int error_incorrect_pin = 2131296599;
			
			// aapt resource value: 0x7f090158
			public const int error_number_not_found = 2131296600;
			
			// aapt resource value: 0x7f090159
			public const int error_number_too_many_numbers = 2131296601;
			
			// aapt resource value: 0x7f09015a
			public const int error_too_many_failures = 2131296602;
			
			// aapt resource value: 0x7f09004f
			public const int favorite = 2131296335;
			
			// aapt resource value: 0x7f09015b
			public const int help = 2131296603;
			
			// aapt resource value: 0x7f090047
			public const int invitePhoneNumbers = 2131296327;
			
			// aapt resource value: 0x7f0900a1
			public const int invite_contacts = 2131296417;
			
			// aapt resource value: 0x7f09015c
			public const int invite_fail = 2131296604;
			
			// aapt resource value: 0x7f0900a0
			public const int invite_your_friends = 2131296416;
			
			// aapt resource value: 0x7f09005d
			public const int keypad = 2131296349;
			
			// aapt resource value: 0x7f090036
			public const int library_name = 2131296310;
			
			// aapt resource value: 0x7f09015d
			public const int locating = 2131296605;
			
			// aapt resource value: 0x7f09005c
			public const int mute = 2131296348;
			
			// aapt resource value: 0x7f090055
			public const int no_contact = 2131296341;
			
			// aapt resource value: 0x7f09015e
			public const int no_free_savvy_number = 2131296606;
			
			// aapt resource value: 0x7f090069
			public const int no_minutes_left = 2131296361;
			
			// aapt resource value: 0x7f09005e
			public const int outgoing_call = 2131296350;
			
			// aapt resource value: 0x7f090056
			public const int phone_type = 2131296342;
			
			// aapt resource value: 0x7f09015f
			public const int refresh_number_timer_text = 2131296607;
			
			// aapt resource value: 0x7f09005f
			public const int resolving_location = 2131296351;
			
			// aapt resource value: 0x7f090042
			public const int savvy_contacts = 2131296322;
			
			// aapt resource value: 0x7f090044
			public const int savvy_contacts_message = 2131296324;
			
			// aapt resource value: 0x7f090060
			public const int savvy_number = 2131296352;
			
			// aapt resource value: 0x7f0900c2
			public const int scAccountTab = 2131296450;
			
			// aapt resource value: 0x7f0900c3
			public const int scAccountTabDetail = 2131296451;
			
			// aapt resource value: 0x7f0900c4
			public const int scCallButton = 2131296452;
			
			// aapt resource value: 0x7f0900c5
			public const int scCallButtonDetail = 2131296453;
			
			// aapt resource value: 0x7f0900c0
			public const int scContactsTab = 2131296448;
			
			// aapt resource value: 0x7f0900c1
			public const int scContactsTabDetail = 2131296449;
			
			// aapt resource value: 0x7f0900be
			public const int scRecentTab = 2131296446;
			
			// aapt resource value: 0x7f0900bf
			public const int scRecentTabDetail = 2131296447;
			
			// aapt resource value: 0x7f090160
			public const int selectCountText = 2131296608;
			
			// aapt resource value: 0x7f090161
			public const int select_all = 2131296609;
			
			// aapt resource value: 0x7f090162
			public const int select_contact_back_btn = 2131296610;
			
			// aapt resource value: 0x7f090163
			public const int sorry = 2131296611;
			
			// aapt resource value: 0x7f09005b
			public const int speaker = 2131296347;
			
			// aapt resource value: 0x7f090058
			public const int talk_time = 2131296344;
			
			// aapt resource value: 0x7f090164
			public const int title_invite_to_call_all = 2131296612;
			
			// aapt resource value: 0x7f090165
			public const int title_invite_to_call_by_email = 2131296613;
			
			// aapt resource value: 0x7f090166
			public const int title_invite_to_call_by_phone = 2131296614;
			
			// aapt resource value: 0x7f090050
			public const int united_states = 2131296336;
			
			// aapt resource value: 0x7f090167
			public const int unknownButton = 2131296615;
			
			// aapt resource value: 0x7f090168
			public const int verification = 2131296616;
			
			// aapt resource value: 0x7f090169
			public const int verify_number_timeout_text = 2131296617;
			
			// aapt resource value: 0x7f09016a
			public const int version = 2131296618;
			
			// aapt resource value: 0x7f090019
			public const int wallet_buy_button_place_holder = 2131296281;
			
			// aapt resource value: 0x7f09009e
			public const int were_you_invite = 2131296414;
			
			// aapt resource value: 0x7f091300
			public const int purchase_succeeded = 2131301120;
			
			// aapt resource value: 0x7f091301
			public const int referral_code_claimed = 2131301121;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f07000e
			public const int ActionBarStyle = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int ActionBarTabStyle = 2131165199;
			
			// aapt resource value: 0x7f070011
			public const int ActionCloseBtnStyle = 2131165201;
			
			// aapt resource value: 0x7f070034
			public const int ActionList = 2131165236;
			
			// aapt resource value: 0x7f070036
			public const int ActionList_Action = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int ActionList_Icon = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int ActionList_Info = 2131165240;
			
			// aapt resource value: 0x7f070035
			public const int ActionList_Item = 2131165237;
			
			// aapt resource value: 0x7f070013
			public const int ActionMenuTextAppearance = 2131165203;
			
			// aapt resource value: 0x7f070010
			public const int ActionModeStyle = 2131165200;
			
			// aapt resource value: 0x7f07002e
			public const int Button = 2131165230;
			
			// aapt resource value: 0x7f070030
			public const int Button_Outlined = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int Button_Outlined_Background_White = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int Button_Outlined_White = 2131165234;
			
			// aapt resource value: 0x7f070039
			public const int Button_StdRound = 2131165241;
			
			// aapt resource value: 0x7f070033
			public const int Button_Transparent = 2131165235;
			
			// aapt resource value: 0x7f07002f
			public const int Button_Wide = 2131165231;
			
			// aapt resource value: 0x7f070014
			public const int CheckBoxStyle = 2131165204;
			
			// aapt resource value: 0x7f07003b
			public const int DialPad_Key = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int DialPad_Key_Left = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int DialPad_Key_Middle = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int DialPad_Key_Right = 2131165246;
			
			// aapt resource value: 0x7f07002b
			public const int FormList = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int FormList_Row = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int FormList_Row_Cell = 2131165229;
			
			// aapt resource value: 0x7f07000c
			public const int MyDialog = 2131165196;
			
			// aapt resource value: 0x7f07003f
			public const int Text = 2131165247;
			
			// aapt resource value: 0x7f070043
			public const int Text_Bold = 2131165251;
			
			// aapt resource value: 0x7f070041
			public const int Text_Light = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int Text_Medium = 2131165250;
			
			// aapt resource value: 0x7f070040
			public const int Text_Regular = 2131165248;
			
			// aapt resource value: 0x7f070008
			public const int Theme_Blue = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int Theme_Blue_NoActionBar = 2131165193;
			
			// aapt resource value: 0x7f07000b
			public const int Theme_Blue_Onboarding = 2131165195;
			
			// aapt resource value: 0x7f07000a
			public const int Theme_Blue_Splash = 2131165194;
			
			// aapt resource value: 0x7f070000
			public const int Theme_IAPTheme = 2131165184;
			
			// aapt resource value: 0x7f070012
			public const int TitleTextStyle = 2131165202;
			
			// aapt resource value: 0x7f070044
			public const int Tooltip_Text = 2131165252;
			
			// aapt resource value: 0x7f070003
			public const int WalletFragmentDefaultButtonTextAppearance = 2131165187;
			
			// aapt resource value: 0x7f070002
			public const int WalletFragmentDefaultDetailsHeaderTextAppearance = 2131165186;
			
			// aapt resource value: 0x7f070001
			public const int WalletFragmentDefaultDetailsTextAppearance = 2131165185;
			
			// aapt resource value: 0x7f070004
			public const int WalletFragmentDefaultStyle = 2131165188;
			
			// aapt resource value: 0x7f070026
			public const int all_contacts_view_buttonStyle = 2131165222;
			
			// aapt resource value: 0x7f070020
			public const int all_contacts_view_favorites_icon_style = 2131165216;
			
			// aapt resource value: 0x7f07001f
			public const int all_contacts_view_favorites_text_style = 2131165215;
			
			// aapt resource value: 0x7f07001b
			public const int call_details_item_view_textview_style = 2131165211;
			
			// aapt resource value: 0x7f070005
			public const int com_facebook_loginview_default_style = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int com_facebook_loginview_silver_style = 2131165190;
			
			// aapt resource value: 0x7f070019
			public const int contactPhone_textview_style = 2131165209;
			
			// aapt resource value: 0x7f070024
			public const int contact_detail_invite_style = 2131165220;
			
			// aapt resource value: 0x7f070023
			public const int contact_detail_title_textView_style = 2131165219;
			
			// aapt resource value: 0x7f070022
			public const int contact_detail_view_phoneNumberType_textView_style = 2131165218;
			
			// aapt resource value: 0x7f070021
			public const int contact_detail_view_phoneNumber_textView_style = 2131165217;
			
			// aapt resource value: 0x7f07002a
			public const int contacts_view_checkbox = 2131165226;
			
			// aapt resource value: 0x7f070025
			public const int edit_contact_EditText_style = 2131165221;
			
			// aapt resource value: 0x7f07001e
			public const int gray_line_style = 2131165214;
			
			// aapt resource value: 0x7f070029
			public const int invite_contacts_btn_style = 2131165225;
			
			// aapt resource value: 0x7f07001c
			public const int line_style = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int long_AFC5_line_style = 2131165213;
			
			// aapt resource value: 0x7f07000d
			public const int myWindowTitleStyle = 2131165197;
			
			// aapt resource value: 0x7f070017
			public const int recent_call_Header_icon_style = 2131165207;
			
			// aapt resource value: 0x7f07001a
			public const int recent_call_dateails_view_phoneNumber_textView_style = 2131165210;
			
			// aapt resource value: 0x7f070016
			public const int recent_call_icon_style = 2131165206;
			
			// aapt resource value: 0x7f070018
			public const int recent_list_calltime_textview_style = 2131165208;
			
			// aapt resource value: 0x7f070015
			public const int recent_missCall_textstyle = 2131165205;
			
			// aapt resource value: 0x7f07003a
			public const int round_button_label = 2131165242;
			
			// aapt resource value: 0x7f070028
			public const int savvy_contacts_message_style = 2131165224;
			
			// aapt resource value: 0x7f070027
			public const int savvy_contacts_style = 2131165223;
			
			// aapt resource value: 0x7f070045
			public const int simple_textView_style = 2131165253;
			
			// aapt resource value: 0x7f070007
			public const int tooltip_bubble_text = 2131165191;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f050000
			public const int google_analytics = 2131034112;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		public class Styleable {
			
			public static int[] AdsAttrs;

			// aapt resource value: 0
			public const int AdsAttrs_adSize = 0;
			
			// aapt resource value: 1
			public const int AdsAttrs_adSizes = 1;
			
			// aapt resource value: 2
			public const int AdsAttrs_adUnitId = 2;
			
			public static int[] MapAttrs;

			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public const int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public const int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public const int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_zOrderOnTop = 13;
			
			public static int[] ProgressWheel;

			// aapt resource value: 3
			public const int ProgressWheel_ahBarColor = 3;
			
			// aapt resource value: 11
			public const int ProgressWheel_ahBarLength = 11;
			
			// aapt resource value: 10
			public const int ProgressWheel_ahBarWidth = 10;
			
			// aapt resource value: 8
			public const int ProgressWheel_ahCircleColor = 8;
			
			// aapt resource value: 7
			public const int ProgressWheel_ahDelayMillis = 7;
			
			// aapt resource value: 9
			public const int ProgressWheel_ahRadius = 9;
			
			// aapt resource value: 4
			public const int ProgressWheel_ahRimColor = 4;
			
			// aapt resource value: 5
			public const int ProgressWheel_ahRimWidth = 5;
			
			// aapt resource value: 6
			public const int ProgressWheel_ahSpinSpeed = 6;
			
			// aapt resource value: 0
			public const int ProgressWheel_ahText = 0;
			
			// aapt resource value: 1
			public const int ProgressWheel_ahTextColor = 1;
			
			// aapt resource value: 2
			public const int ProgressWheel_ahTextSize = 2;
			
			public static int[] WalletFragmentOptions;

			// aapt resource value: 1
			public const int WalletFragmentOptions_environment = 1;
			
			// aapt resource value: 3
			public const int WalletFragmentOptions_fragmentMode = 3;
			
			// aapt resource value: 2
			public const int WalletFragmentOptions_fragmentStyle = 2;
			
			// aapt resource value: 0
			public const int WalletFragmentOptions_theme = 0;
			
			public static int[] WalletFragmentStyle;

			// aapt resource value: 3
			public const int WalletFragmentStyle_buyButtonAppearance = 3;
			
			// aapt resource value: 0
			public const int WalletFragmentStyle_buyButtonHeight = 0;
			
			// aapt resource value: 2
			public const int WalletFragmentStyle_buyButtonText = 2;
			
			// aapt resource value: 1
			public const int WalletFragmentStyle_buyButtonWidth = 1;
			
			// aapt resource value: 6
			public const int WalletFragmentStyle_maskedWalletDetailsBackground = 6;
			
			// aapt resource value: 8
			public const int WalletFragmentStyle_maskedWalletDetailsButtonBackground = 8;
			
			// aapt resource value: 7
			public const int WalletFragmentStyle_maskedWalletDetailsButtonTextAppearance = 7;
			
			// aapt resource value: 5
			public const int WalletFragmentStyle_maskedWalletDetailsHeaderTextAppearance = 5;
			
			// aapt resource value: 10
			public const int WalletFragmentStyle_maskedWalletDetailsLogoImageType = 10;
			
			// aapt resource value: 9
			public const int WalletFragmentStyle_maskedWalletDetailsLogoTextColor = 9;
			
			// aapt resource value: 4
			public const int WalletFragmentStyle_maskedWalletDetailsTextAppearance = 4;
			
			public static int[] com_facebook_friend_picker_fragment;

			// aapt resource value: 0
			public const int com_facebook_friend_picker_fragment_multi_select = 0;
			
			public static int[] com_facebook_login_view;

			// aapt resource value: 0
			public const int com_facebook_login_view_confirm_logout = 0;
			
			// aapt resource value: 1
			public const int com_facebook_login_view_fetch_user_info = 1;
			
			// aapt resource value: 2
			public const int com_facebook_login_view_login_text = 2;
			
			// aapt resource value: 3
			public const int com_facebook_login_view_logout_text = 3;
			
			public static int[] com_facebook_picker_fragment;

			// aapt resource value: 6
			public const int com_facebook_picker_fragment_done_button_background = 6;
			
			// aapt resource value: 4
			public const int com_facebook_picker_fragment_done_button_text = 4;
			
			// aapt resource value: 1
			public const int com_facebook_picker_fragment_extra_fields = 1;
			
			// aapt resource value: 0
			public const int com_facebook_picker_fragment_show_pictures = 0;
			
			// aapt resource value: 2
			public const int com_facebook_picker_fragment_show_title_bar = 2;
			
			// aapt resource value: 5
			public const int com_facebook_picker_fragment_title_bar_background = 5;
			
			// aapt resource value: 3
			public const int com_facebook_picker_fragment_title_text = 3;
			
			public static int[] com_facebook_place_picker_fragment;

			// aapt resource value: 0
			public const int com_facebook_place_picker_fragment_radius_in_meters = 0;
			
			// aapt resource value: 1
			public const int com_facebook_place_picker_fragment_results_limit = 1;
			
			// aapt resource value: 2
			public const int com_facebook_place_picker_fragment_search_text = 2;
			
			// aapt resource value: 3
			public const int com_facebook_place_picker_fragment_show_search_box = 3;
			
			public static int[] com_facebook_profile_picture_view;

			// aapt resource value: 1
			public const int com_facebook_profile_picture_view_is_cropped = 1;
			
			// aapt resource value: 0
			public const int com_facebook_profile_picture_view_preset_size = 0;
			
			static Styleable() {
				global::Savvy.Android.Resource.Styleable.AdsAttrs = new int[] {
						2130771968,
						2130771969,
						2130771970};
				global::Savvy.Android.Resource.Styleable.MapAttrs = new int[] {
						2130771971,
						2130771972,
						2130771973,
						2130771974,
						2130771975,
						2130771976,
						2130771977,
						2130771978,
						2130771979,
						2130771980,
						2130771981,
						2130771982,
						2130771983,
						2130771984};
				global::Savvy.Android.Resource.Styleable.ProgressWheel = new int[] {
						2130772018,
						2130772019,
						2130772020,
						2130772021,
						2130772022,
						2130772023,
						2130772024,
						2130772025,
						2130772026,
						2130772027,
						2130772028,
						2130772029};
				global::Savvy.Android.Resource.Styleable.WalletFragmentOptions = new int[] {
						2130771985,
						2130771986,
						2130771987,
						2130771988};
				global::Savvy.Android.Resource.Styleable.WalletFragmentStyle = new int[] {
						2130771989,
						2130771990,
						2130771991,
						2130771992,
						2130771993,
						2130771994,
						2130771995,
						2130771996,
						2130771997,
						2130771998,
						2130771999};
				global::Savvy.Android.Resource.Styleable.com_facebook_friend_picker_fragment = new int[] {
						2130772007};
				global::Savvy.Android.Resource.Styleable.com_facebook_login_view = new int[] {
						2130772012,
						2130772013,
						2130772014,
						2130772015};
				global::Savvy.Android.Resource.Styleable.com_facebook_picker_fragment = new int[] {
						2130772000,
						2130772001,
						2130772002,
						2130772003,
						2130772004,
						2130772005,
						2130772006};
				global::Savvy.Android.Resource.Styleable.com_facebook_place_picker_fragment = new int[] {
						2130772008,
						2130772009,
						2130772010,
						2130772011};
				global::Savvy.Android.Resource.Styleable.com_facebook_profile_picture_view = new int[] {
						2130772016,
						2130772017};
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
