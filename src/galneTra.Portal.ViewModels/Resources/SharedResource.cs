using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace galneTra.Portal.ViewModels.Resources;

public class SharedResource
{
}

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
public class PortalLang
{
	private static System.Resources.ResourceManager resourceMan;

	private static System.Globalization.CultureInfo resourceCulture;

	internal PortalLang()
	{
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public static System.Resources.ResourceManager ResourceManager
	{
		get
		{
			if (object.ReferenceEquals(resourceMan, null))
			{
				System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("galneTra.Portal.ViewModels.Resources.PortalLang", typeof(PortalLang).Assembly);
				resourceMan = resourceManager;
			}
			return resourceMan;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public static System.Globalization.CultureInfo Culture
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

	public static string _0__Email_Credits => ResourceManager.GetString("_0__Email_Credits", resourceCulture);

	public static string _0__Sms_deliveries => ResourceManager.GetString("_0__Sms_deliveries", resourceCulture);

	public static string _0__SMS_Pack => ResourceManager.GetString("_0__SMS_Pack", resourceCulture);

	public static string _0__students_included => ResourceManager.GetString("_0__students_included", resourceCulture);

	public static string _100_Email_Credits => ResourceManager.GetString("_100_Email_Credits", resourceCulture);

	public static string Access_your_school_from_anywhere__protected_by_enterprise_grade_security => ResourceManager.GetString("Access_your_school_from_anywhere__protected_by_enterprise_grade_security", resourceCulture);

	public static string Add__0__of__1__on__2_dd_MMM_yy_ => ResourceManager.GetString("Add__0__of__1__on__2_dd_MMM_yy_", resourceCulture);

	public static string As_soon_you_complete_your_payment__reopen_galneTra_and_click_on__restore_my_license__from_setting_panel__Thank_you_for_your_business_ => ResourceManager.GetString("As_soon_you_complete_your_payment__reopen_galneTra_and_click_on__restore_my_license__from_setting_panel__Thank_you_for_your_business_", resourceCulture);

	public static string At__0__sms => ResourceManager.GetString("At__0__sms", resourceCulture);

	public static string Captcha_validation_failed_ => ResourceManager.GetString("Captcha_validation_failed_", resourceCulture);

	public static string Commerce => ResourceManager.GetString("Commerce", resourceCulture);

	public static string Default => ResourceManager.GetString("Default", resourceCulture);

	public static string Email_credits_to_send_emails_to_students__parents_and_school_staff => ResourceManager.GetString("Email_credits_to_send_emails_to_students__parents_and_school_staff", resourceCulture);

	public static string Failed_to_initialize_subscription_payment_ => ResourceManager.GetString("Failed_to_initialize_subscription_payment_", resourceCulture);

	public static string Global_access_with_top_security => ResourceManager.GetString("Global_access_with_top_security", resourceCulture);

	public static string Institution_name_and_address_are_required_ => ResourceManager.GetString("Institution_name_and_address_are_required_", resourceCulture);

	public static string Mobile_money_payment_integration_for_easy_tuition_payments => ResourceManager.GetString("Mobile_money_payment_integration_for_easy_tuition_payments", resourceCulture);

	public static string Mobile_money_payments => ResourceManager.GetString("Mobile_money_payments", resourceCulture);

	public static string No_data_found => ResourceManager.GetString("No_data_found", resourceCulture);

	public static string No_fulfillment_handler_found_for__0_ => ResourceManager.GetString("No_fulfillment_handler_found_for__0_", resourceCulture);

	public static string No_items_found_for_this_order_ => ResourceManager.GetString("No_items_found_for_this_order_", resourceCulture);

	public static string No_recipient_found => ResourceManager.GetString("No_recipient_found", resourceCulture);

	public static string Online_payment_processing_with_mobile_money__available_in_supported_countries_ => ResourceManager.GetString("Online_payment_processing_with_mobile_money__available_in_supported_countries_", resourceCulture);

	public static string Online_Payments => ResourceManager.GetString("Online_Payments", resourceCulture);

	public static string Online_tuition_payment_with_mobile_money__wave__Momo_etc => ResourceManager.GetString("Online_tuition_payment_with_mobile_money__wave__Momo_etc", resourceCulture);

	public static string Organization_email_is_not_valid => ResourceManager.GetString("Organization_email_is_not_valid", resourceCulture);

	public static string Organization_not_found => ResourceManager.GetString("Organization_not_found", resourceCulture);

	public static string Parent_Portal => ResourceManager.GetString("Parent_Portal", resourceCulture);

	public static string Parent_portal_for_parents_to_monitor_their_children_s_academic_progress => ResourceManager.GetString("Parent_portal_for_parents_to_monitor_their_children_s_academic_progress", resourceCulture);

	public static string Per_student_per_month => ResourceManager.GetString("Per_student_per_month", resourceCulture);

	public static string Portal => ResourceManager.GetString("Portal", resourceCulture);

	public static string Pricing__0__has_no_amount_specified__Please_contact_us_for_a_quote_ => ResourceManager.GetString("Pricing__0__has_no_amount_specified__Please_contact_us_for_a_quote_", resourceCulture);

	public static string Pricing_not_found => ResourceManager.GetString("Pricing_not_found", resourceCulture);

	public static string Principal_not_found => ResourceManager.GetString("Principal_not_found", resourceCulture);

	public static string Self_hosted => ResourceManager.GetString("Self_hosted", resourceCulture);

	public static string Self_hosted_description => ResourceManager.GetString("Self_hosted_description", resourceCulture);

	public static string Server_number_is_required_ => ResourceManager.GetString("Server_number_is_required_", resourceCulture);

	public static string Server_Uid_not_is_not_valid => ResourceManager.GetString("Server_Uid_not_is_not_valid", resourceCulture);

	public static string Student_Portal => ResourceManager.GetString("Student_Portal", resourceCulture);

	public static string Student_portal_for_students_to_view_grades__attendance_and_schedules => ResourceManager.GetString("Student_portal_for_students_to_view_grades__attendance_and_schedules", resourceCulture);

	public static string This_pricing_is_not_available_ => ResourceManager.GetString("This_pricing_is_not_available_", resourceCulture);
}
