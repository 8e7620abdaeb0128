/*
 * Maps each piece of interface text to a static read-only property of the partial Lang class, so
 * screens use a compiled name instead of a raw resource key. Every getter passes one fixed key
 * string and the shared resourceCulture to ResourceManager.GetString. All members therefore follow
 * the same path: the resource set for that culture, then its parent cultures, then the neutral
 * resources. The only state involved is those two shared members, and no property caches its
 * result, so each read reflects whatever culture is in effect at that moment. Calls need no
 * particular order, but every key must match a resource entry name exactly, character for
 * character.
 */
using System;
using System.Linq;
using System.Resources;

namespace galneTra.Platform.Geo.Standard
{
	public partial class Lang
	{
		/// <summary>
		/// The key passed below is "Certificate of de-registration", with spaces and a hyphen,
		/// while the property name uses underscores. The lookup only ever sees the key, so renaming
		/// the property has no effect on lookups. Editing the literal, however, needs the same edit
		/// to the resource entry name.
		/// </summary>
		public static string Certificate_of_de_registration
		{
			get
			{
				// Each read performs a fresh lookup. For example, if resourceCulture is fr-CA and
				// that set lacks this entry, GetString tries fr and then the neutral set. If none
				// of them holds the key, it returns null rather than throwing. When
				// resourceCulture is null, GetString uses the calling thread's CurrentUICulture
				// instead.
				return ResourceManager.GetString("Certificate of de-registration", resourceCulture);
			}
		}
		/// <summary>
		/// Here the key matches the property name exactly, including the capital O and G.
		/// ResourceManager compares keys case-sensitively unless its IgnoreCase flag is set, so the
		/// lower-case "Certificate_of_good_conduct..." key on the next property is an unrelated
		/// entry.
		/// </summary>
		public static string Certificate_Of_Good_Conduct
		{
			get
			{
				return ResourceManager.GetString("Certificate_Of_Good_Conduct", resourceCulture);
			}
		}
		/// <summary>
		/// A whole sentence serves as the key and is matched as one opaque string. A change of a
		/// single character anywhere in it, in the code or in the resource file, makes GetString
		/// return null for every culture.
		/// </summary>
		public static string Certificate_of_good_conduct_are_to_attest_that_a_student_has_good_conduct_
		{
			get
			{
				return ResourceManager.GetString("Certificate_of_good_conduct_are_to_attest_that_a_student_has_good_conduct_", resourceCulture);
			}
		}
		public static string CertificateOfCompletion_Certificate_of_completion_are_proof_that_a_student_has_completed_a_course_of_study_
		{
			get
			{
				// The two literals are joined at compile time into one constant, so GetString
				// receives the unbroken key ending in "course_of_study_". The split point is only
				// layout. Adding or dropping a character on either side of the plus sign would
				// change the key.
				return ResourceManager.GetString("CertificateOfCompletion_Certificate_of_completion_are_proof_that_a_student_has_completed_a_c" +
						"ourse_of_study_", resourceCulture);
			}
		}
		/// <summary>
		/// A short upper-case key. Because matching is case-sensitive by default, "Cfo" or "cfo"
		/// would be separate entries. The value returned is whatever the current culture's set
		/// holds for exactly "CFO".
		/// </summary>
		public static string CFO
		{
			get
			{
				return ResourceManager.GetString("CFO", resourceCulture);
			}
		}
		/// <summary>
		/// This key keeps its underscores, while the next property looks up "Change Billing" with a
		/// space, so the two resolve unrelated entries. If a caller hands the returned text to
		/// string.Format and the entry is absent everywhere, the null result makes string.Format
		/// throw ArgumentNullException.
		/// </summary>
		public static string Change__0__Billing
		{
			get
			{
				return ResourceManager.GetString("Change__0__Billing", resourceCulture);
			}
		}
		public static string Change_Billing
		{
			get
			{
				return ResourceManager.GetString("Change Billing", resourceCulture);
			}
		}
		/// <summary>
		/// Since nothing is cached, changing resourceCulture, or CurrentUICulture while
		/// resourceCulture is null, between two reads makes the second read return the new
		/// culture's wording without any reload step.
		/// </summary>
		public static string Change_Password
		{
			get
			{
				return ResourceManager.GetString("Change Password", resourceCulture);
			}
		}
		/// <summary>
		/// The five trailing underscores are literal characters of the key. No trimming or
		/// normalization happens before the lookup, so the resource entry name must carry exactly
		/// that many.
		/// </summary>
		public static string Changing_server_to__0_____
		{
			get
			{
				return ResourceManager.GetString("Changing_server_to__0_____", resourceCulture);
			}
		}
		public static string Chapter
		{
			get
			{
				return ResourceManager.GetString("Chapter", resourceCulture);
			}
		}
		public static string Chat
		{
			get
			{
				return ResourceManager.GetString("Chat", resourceCulture);
			}
		}
		public static string Check
		{
			get
			{
				return ResourceManager.GetString("Check", resourceCulture);
			}
		}
		public static string Check_for_updates
		{
			get
			{
				return ResourceManager.GetString("Check_for_updates", resourceCulture);
			}
		}
		/// <summary>
		/// The key is used verbatim, underscores included. Any wording or layout in the returned
		/// text comes from the resource value alone, so changes to how this message reads belong in
		/// the resource files, not in this getter.
		/// </summary>
		public static string Checkout__0_____1__on__2_dd_MMM__HH_mm_
		{
			get
			{
				return ResourceManager.GetString("Checkout__0_____1__on__2_dd_MMM__HH_mm_", resourceCulture);
			}
		}
		public static string Chemistry
		{
			get
			{
				return ResourceManager.GetString("Chemistry", resourceCulture);
			}
		}
		public static string Chinese
		{
			get
			{
				return ResourceManager.GetString("Chinese", resourceCulture);
			}
		}
		/// <summary>
		/// Lower-case "choose" is its own key, distinct from the capitalized "Choose..." keys that
		/// follow. The getter does no case folding, so an entry named "Choose" would not satisfy
		/// it.
		/// </summary>
		public static string choose
		{
			get
			{
				return ResourceManager.GetString("choose", resourceCulture);
			}
		}
		public static string Choose_a_document
		{
			get
			{
				return ResourceManager.GetString("Choose_a_document", resourceCulture);
			}
		}
		public static string Choose_a_name
		{
			get
			{
				return ResourceManager.GetString("Choose_a_name", resourceCulture);
			}
		}
		/// <summary>
		/// This property reads the key "Choose a Staff" with spaces, unlike neighbours such as
		/// Choose_a_name whose keys keep underscores. Both naming styles coexist here, so the
		/// literal, not the property name, decides which form the resource entry must use.
		/// </summary>
		public static string Choose_a_Staff
		{
			get
			{
				return ResourceManager.GetString("Choose a Staff", resourceCulture);
			}
		}
		public static string Choose_supervisors
		{
			get
			{
				return ResourceManager.GetString("Choose_supervisors", resourceCulture);
			}
		}
		public static string Choose_The_Corrector
		{
			get
			{
				return ResourceManager.GetString("Choose_The_Corrector", resourceCulture);
			}
		}
		public static string Choose_Your_Export_Format
		{
			get
			{
				return ResourceManager.GetString("Choose Your Export Format", resourceCulture);
			}
		}
		/// <summary>
		/// Another spaced key, "Choose your school activities". The property name's underscores are
		/// only there to make a valid identifier and never reach the lookup.
		/// </summary>
		public static string Choose_your_school_activities
		{
			get
			{
				return ResourceManager.GetString("Choose your school activities", resourceCulture);
			}
		}
		public static string Civil_Engineering
		{
			get
			{
				return ResourceManager.GetString("Civil_Engineering", resourceCulture);
			}
		}
		public static string Class
		{
			get
			{
				return ResourceManager.GetString("Class", resourceCulture);
			}
		}
		/// <summary>
		/// Class__ and the next property's Classe__ are different keys one letter apart. Each needs
		/// its own resource entry, and removing either entry makes only its own property return
		/// null.
		/// </summary>
		public static string Class__
		{
			get
			{
				return ResourceManager.GetString("Class__", resourceCulture);
			}
		}
		public static string Classe__
		{
			get
			{
				return ResourceManager.GetString("Classe__", resourceCulture);
			}
		}
		/// <summary>
		/// "Classes Schedules" here and "Classes supervised" next differ in the case of the second
		/// word. That capitalization is part of each key and must be reproduced exactly in the
		/// resource names.
		/// </summary>
		public static string Classes_Schedules
		{
			get
			{
				return ResourceManager.GetString("Classes Schedules", resourceCulture);
			}
		}
		public static string Classes_supervised
		{
			get
			{
				return ResourceManager.GetString("Classes supervised", resourceCulture);
			}
		}
		public static string Classrooms
		{
			get
			{
				return ResourceManager.GetString("Classrooms", resourceCulture);
			}
		}
		public static string Classrooms_and_enrollments_management
		{
			get
			{
				return ResourceManager.GetString("Classrooms and enrollments management", resourceCulture);
			}
		}
		public static string Cleaning
		{
			get
			{
				return ResourceManager.GetString("Cleaning", resourceCulture);
			}
		}
		/// <summary>
		/// This key is a full sentence ending in a real period, unlike keys such as Close_ that end
		/// in an underscore. The period belongs to the entry name and must be present in the
		/// resource file for the lookup to succeed.
		/// </summary>
		public static string Click_on_the_button_below_to_login_to_galneTra_Cloud_account_using_your_browser_
		{
			get
			{
				return ResourceManager.GetString("Click on the button below to login to galneTra Cloud account using your browser.", resourceCulture);
			}
		}
		public static string Click_on_the_buttons_to_add_or_remove_a_privilege_
		{
			get
			{
				return ResourceManager.GetString("Click on the buttons to add or remove a privilege.", resourceCulture);
			}
		}
		public static string Click_To_Change
		{
			get
			{
				return ResourceManager.GetString("Click To Change", resourceCulture);
			}
		}
		public static string Click_to_change_logo
		{
			get
			{
				return ResourceManager.GetString("Click to change logo", resourceCulture);
			}
		}
		public static string Click_to_change_the_image
		{
			get
			{
				return ResourceManager.GetString("Click to change the image", resourceCulture);
			}
		}
		public static string Click_to_open_file_browser_
		{
			get
			{
				return ResourceManager.GetString("Click to open file browser.", resourceCulture);
			}
		}
		/// <summary>
		/// The trailing underscore is part of the key, so an entry named plain "Close" would not be
		/// found and this property would return null.
		/// </summary>
		public static string Close_
		{
			get
			{
				return ResourceManager.GetString("Close_", resourceCulture);
			}
		}
		public static string Cloud
		{
			get
			{
				return ResourceManager.GetString("Cloud", resourceCulture);
			}
		}
		public static string CNSS
		{
			get
			{
				return ResourceManager.GetString("CNSS", resourceCulture);
			}
		}
		public static string Code
		{
			get
			{
				return ResourceManager.GetString("Code", resourceCulture);
			}
		}
		/// <summary>
		/// Coeff_ and Coeff__ differ only in their count of trailing underscores, one versus two,
		/// and look up separate entries. Each culture must supply both, or the missing one falls
		/// back to a parent culture or to null.
		/// </summary>
		public static string Coeff_
		{
			get
			{
				return ResourceManager.GetString("Coeff_", resourceCulture);
			}
		}
		public static string Coeff__
		{
			get
			{
				return ResourceManager.GetString("Coeff__", resourceCulture);
			}
		}
		public static string Collected_Amount
		{
			get
			{
				return ResourceManager.GetString("Collected_Amount", resourceCulture);
			}
		}
		public static string College
		{
			get
			{
				return ResourceManager.GetString("College", resourceCulture);
			}
		}
		public static string Color
		{
			get
			{
				return ResourceManager.GetString("Color", resourceCulture);
			}
		}
		public static string Column_
		{
			get
			{
				return ResourceManager.GetString("Column_", resourceCulture);
			}
		}
		/// <summary>
		/// The key keeps its trailing underscore, matching the name. Nothing strips it before
		/// GetString runs.
		/// </summary>
		public static string Common_courses_
		{
			get
			{
				return ResourceManager.GetString("Common_courses_", resourceCulture);
			}
		}
		public static string Completed
		{
			get
			{
				return ResourceManager.GetString("Completed", resourceCulture);
			}
		}
		/// <summary>
		/// Completed, Completed__0_ and Completed_On are three independent keys. A shared prefix
		/// gives no fallback between them, so a missing Completed__0_ entry never falls back to the
		/// plain Completed text.
		/// </summary>
		public static string Completed__0_
		{
			get
			{
				return ResourceManager.GetString("Completed__0_", resourceCulture);
			}
		}
		public static string Completed_On
		{
			get
			{
				return ResourceManager.GetString("Completed_On", resourceCulture);
			}
		}
		public static string Completed_the_programs_and_courses_required_for_this_level_
		{
			get
			{
				return ResourceManager.GetString("Completed_the_programs_and_courses_required_for_this_level_", resourceCulture);
			}
		}
		public static string Completing
		{
			get
			{
				return ResourceManager.GetString("Completing", resourceCulture);
			}
		}
		/// <summary>
		/// The double underscore in the middle and the single one at the end are both part of the
		/// exact key string.
		/// </summary>
		public static string Compose__the_
		{
			get
			{
				return ResourceManager.GetString("Compose__the_", resourceCulture);
			}
		}
		public static string Compulsory
		{
			get
			{
				return ResourceManager.GetString("Compulsory", resourceCulture);
			}
		}
		public static string Concurrency_Error
		{
			get
			{
				return ResourceManager.GetString("Concurrency_Error", resourceCulture);
			}
		}
		public static string Condition
		{
			get
			{
				return ResourceManager.GetString("Condition", resourceCulture);
			}
		}
		/// <summary>
		/// This key and the later cshtml_ExecuteAsync_Confirm_Account are separate entries. The
		/// longer one keeps its prefix in the literal, so the two may carry different wording and
		/// must be kept up independently.
		/// </summary>
		public static string Confirm_Account
		{
			get
			{
				return ResourceManager.GetString("Confirm_Account", resourceCulture);
			}
		}
		public static string Confirmation
		{
			get
			{
				return ResourceManager.GetString("Confirmation", resourceCulture);
			}
		}
		public static string Connect
		{
			get
			{
				return ResourceManager.GetString("Connect", resourceCulture);
			}
		}
		public static string Connect_my_account
		{
			get
			{
				return ResourceManager.GetString("Connect my account", resourceCulture);
			}
		}
		public static string Connect_my_account_with_galneTra
		{
			get
			{
				return ResourceManager.GetString("Connect my account with galneTra", resourceCulture);
			}
		}
		public static string Connect_to_a_server_installed_on_another_machine
		{
			get
			{
				return ResourceManager.GetString("Connect to a server installed on another machine", resourceCulture);
			}
		}
		public static string Connect_to_galneTra_Cloud
		{
			get
			{
				return ResourceManager.GetString("Connect to galneTra Cloud", resourceCulture);
			}
		}
		public static string Connect_to_our_server_using
		{
			get
			{
				return ResourceManager.GetString("Connect_to_our_server_using", resourceCulture);
			}
		}
		public static string Connect_to_this_server_from_other_machines_or_connect_to_a_another_server
		{
			get
			{
				return ResourceManager.GetString("Connect to this server from other machines or connect to a another server", resourceCulture);
			}
		}
		public static string Connected_to_service_account_as__0_
		{
			get
			{
				return ResourceManager.GetString("Connected_to_service_account_as__0_", resourceCulture);
			}
		}
		public static string Contact_us
		{
			get
			{
				return ResourceManager.GetString("Contact_us", resourceCulture);
			}
		}
		/// <summary>
		/// The getter performs no substitution. It returns the resource text as stored, and any
		/// filling in of values happens in whatever code receives the string.
		/// </summary>
		public static string Content_streaming_can_only_read__0__media_type_
		{
			get
			{
				return ResourceManager.GetString("Content_streaming_can_only_read__0__media_type_", resourceCulture);
			}
		}
		public static string Continue
		{
			get
			{
				return ResourceManager.GetString("Continue", resourceCulture);
			}
		}
		public static string Contract
		{
			get
			{
				return ResourceManager.GetString("Contract", resourceCulture);
			}
		}
		public static string Control_attendances
		{
			get
			{
				return ResourceManager.GetString("Control attendances", resourceCulture);
			}
		}
		/// <summary>
		/// The ControlState_ prefix stays in the key, so this entry is distinct from any unprefixed
		/// entry with the same remaining wording.
		/// </summary>
		public static string ControlState_It_s_a_bit_empty_here___
		{
			get
			{
				return ResourceManager.GetString("ControlState_It_s_a_bit_empty_here___", resourceCulture);
			}
		}
		public static string Copy_download_link
		{
			get
			{
				return ResourceManager.GetString("Copy download link", resourceCulture);
			}
		}
		/// <summary>
		/// Like every getter here, this one returns the raw stored text. If the entry is missing
		/// from every culture, callers receive null and must cope with it before displaying or
		/// formatting it.
		/// </summary>
		public static string Copyright__0___1_
		{
			get
			{
				return ResourceManager.GetString("Copyright__0___1_", resourceCulture);
			}
		}
		public static string Correction_of_evaluations
		{
			get
			{
				return ResourceManager.GetString("Correction_of_evaluations", resourceCulture);
			}
		}
		/// <summary>
		/// Unlike the property name, which ends in four underscores and a 0, the key ends in three
		/// underscores and literal braces around 0. GetString treats those braces as ordinary
		/// characters of the entry name, so the resource file needs an entry named with the braces
		/// for this property to return text.
		/// </summary>
		public static string Corrector_remark____0_
		{
			get
			{
				return ResourceManager.GetString("Corrector_remark___{0}", resourceCulture);
			}
		}
		/// <summary>
		/// The key is passed unchanged. The digits in it are only characters of the entry name, and
		/// the getter reads or computes nothing from them.
		/// </summary>
		public static string Cost_030_sms
		{
			get
			{
				return ResourceManager.GetString("Cost_030_sms", resourceCulture);
			}
		}
		public static string Country
		{
			get
			{
				return ResourceManager.GetString("Country", resourceCulture);
			}
		}
		public static string Course
		{
			get
			{
				return ResourceManager.GetString("Course", resourceCulture);
			}
		}
		public static string Courses
		{
			get
			{
				return ResourceManager.GetString("Courses", resourceCulture);
			}
		}
		public static string Crashed
		{
			get
			{
				return ResourceManager.GetString("Crashed", resourceCulture);
			}
		}
		/// <summary>
		/// The key "Create, restore backups" contains a comma and a space, both of which the
		/// property name turns into underscores. An entry named "Create__restore_backups" would not
		/// match.
		/// </summary>
		public static string Create__restore_backups
		{
			get
			{
				return ResourceManager.GetString("Create, restore backups", resourceCulture);
			}
		}
		public static string Create_a_new_backup
		{
			get
			{
				return ResourceManager.GetString("Create a new backup", resourceCulture);
			}
		}
		public static string Create_a_new_holiday_for_your_school_
		{
			get
			{
				return ResourceManager.GetString("Create_a_new_holiday_for_your_school_", resourceCulture);
			}
		}
		public static string Create_a_school
		{
			get
			{
				return ResourceManager.GetString("Create_a_school", resourceCulture);
			}
		}
		public static string Create_accounts_for_your_staffs_and_teachers_and_let_them_connect_to_this_server_using_these_IP_addresses
		{
			get
			{
				// The literal is split mid-word into "th" and "ese" and rejoined at compile time
				// into "these IP addresses". The break has no effect on the key, but reformatting
				// that inserted a space at the join would produce a different key.
				return ResourceManager.GetString("Create accounts for your staffs and teachers and let them connect to this server using th" +
						"ese IP addresses", resourceCulture);
			}
		}
		public static string Create_an_account_on_our_website
		{
			get
			{
				return ResourceManager.GetString("Create an account on our website", resourceCulture);
			}
		}
		public static string Create_an_account_or_login_on_our_website
		{
			get
			{
				return ResourceManager.GetString("Create an account or login on our website", resourceCulture);
			}
		}
		public static string Create_new_school
		{
			get
			{
				return ResourceManager.GetString("Create new school", resourceCulture);
			}
		}
		public static string Create_timetable_for_each_class_and_course
		{
			get
			{
				return ResourceManager.GetString("Create timetable for each class and course", resourceCulture);
			}
		}
		public static string Create_your_first_account
		{
			get
			{
				return ResourceManager.GetString("Create_your_first_account", resourceCulture);
			}
		}
		public static string Created
		{
			get
			{
				return ResourceManager.GetString("Created", resourceCulture);
			}
		}
		public static string Creating
		{
			get
			{
				return ResourceManager.GetString("Creating", resourceCulture);
			}
		}
		/// <summary>
		/// Four trailing underscores belong to this key. The lookup is exact, so the resource entry
		/// must end the same way.
		/// </summary>
		public static string Creating_a_school____
		{
			get
			{
				return ResourceManager.GetString("Creating_a_school____", resourceCulture);
			}
		}
		public static string Creating_a_service_account_will_enable_the_purchase_of_server_licenses_and_SMS_bundles_
		{
			get
			{
				return ResourceManager.GetString("Creating a service account will enable the purchase of server licenses and SMS bundles.", resourceCulture);
			}
		}
		public static string Credit
		{
			get
			{
				return ResourceManager.GetString("Credit", resourceCulture);
			}
		}
		/// <summary>
		/// Credit, Credit__ and Credits are three distinct keys, with Credit__ carrying two
		/// trailing underscores. A translation supplied for one does nothing for the others.
		/// </summary>
		public static string Credit__
		{
			get
			{
				return ResourceManager.GetString("Credit__", resourceCulture);
			}
		}
		public static string Credit_Finance
		{
			get
			{
				return ResourceManager.GetString("Credit_Finance", resourceCulture);
			}
		}
		public static string Credits
		{
			get
			{
				return ResourceManager.GetString("Credits", resourceCulture);
			}
		}
		public static string Cryogenics
		{
			get
			{
				return ResourceManager.GetString("Cryogenics", resourceCulture);
			}
		}
		/// <summary>
		/// The prefixed key here is looked up independently of Confirm_Account above. Keeping the
		/// same words after a prefix creates no link between the two entries.
		/// </summary>
		public static string cshtml_ExecuteAsync_Confirm_Account
		{
			get
			{
				return ResourceManager.GetString("cshtml_ExecuteAsync_Confirm_Account", resourceCulture);
			}
		}
		public static string Curricular
		{
			get
			{
				return ResourceManager.GetString("Curricular", resourceCulture);
			}
		}
		public static string Custom
		{
			get
			{
				return ResourceManager.GetString("Custom", resourceCulture);
			}
		}
		public static string CustomBranding
		{
			get
			{
				return ResourceManager.GetString("CustomBranding", resourceCulture);
			}
		}
		public static string Cycle
		{
			get
			{
				return ResourceManager.GetString("Cycle", resourceCulture);
			}
		}
		/// <summary>
		/// Cycle_I, Cycle_II and Cycle_III are separate string keys. The Roman numerals are only
		/// text in each name, with no ordering or numeric relation the getters use.
		/// </summary>
		public static string Cycle_I
		{
			get
			{
				return ResourceManager.GetString("Cycle_I", resourceCulture);
			}
		}
		public static string Cycle_II
		{
			get
			{
				return ResourceManager.GetString("Cycle_II", resourceCulture);
			}
		}
		public static string Cycle_III
		{
			get
			{
				return ResourceManager.GetString("Cycle_III", resourceCulture);
			}
		}
		public static string Daily
		{
			get
			{
				return ResourceManager.GetString("Daily", resourceCulture);
			}
		}
		public static string Dakar
		{
			get
			{
				return ResourceManager.GetString("Dakar", resourceCulture);
			}
		}
		public static string Dashboard
		{
			get
			{
				return ResourceManager.GetString("Dashboard", resourceCulture);
			}
		}
		public static string Data_is_too_large_to_fit_on_a_single_page_
		{
			get
			{
				return ResourceManager.GetString("Data_is_too_large_to_fit_on_a_single_page_", resourceCulture);
			}
		}
		public static string Database
		{
			get
			{
				return ResourceManager.GetString("Database", resourceCulture);
			}
		}
		public static string Database_Backup
		{
			get
			{
				return ResourceManager.GetString("Database_Backup", resourceCulture);
			}
		}
		public static string Database_operations
		{
			get
			{
				return ResourceManager.GetString("Database operations", resourceCulture);
			}
		}
		/// <summary>
		/// The DatabaseView_ prefix groups this and the next two keys by name only. GetString
		/// treats each as a separate flat key, and nothing here fetches or lists them as a set.
		/// </summary>
		public static string DatabaseView_All_data_is_deleted_successfully_
		{
			get
			{
				return ResourceManager.GetString("DatabaseView_All_data_is_deleted_successfully_", resourceCulture);
			}
		}
		public static string DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__
		{
			get
			{
				return ResourceManager.GetString("DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__", resourceCulture);
			}
		}
		public static string DatabaseView_Deleting___
		{
			get
			{
				return ResourceManager.GetString("DatabaseView_Deleting___", resourceCulture);
			}
		}
		public static string DataSMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff
		{
			get
			{
				return ResourceManager.GetString("DataSMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff", resourceCulture);
			}
		}
		public static string Date
		{
			get
			{
				return ResourceManager.GetString("Date", resourceCulture);
			}
		}
		public static string Date_Added_
		{
			get
			{
				return ResourceManager.GetString("Date_Added_", resourceCulture);
			}
		}
		public static string Date_Due
		{
			get
			{
				return ResourceManager.GetString("Date_Due", resourceCulture);
			}
		}
		/// <summary>
		/// This key and the later DateOfBirth look up two different entries. Matching is exact in
		/// case and characters, so they can carry different wording, and adding a translation for
		/// one leaves the other unchanged.
		/// </summary>
		public static string DATE_OF_BIRTH_
		{
			get
			{
				return ResourceManager.GetString("DATE_OF_BIRTH_", resourceCulture);
			}
		}
		public static string Date_Paid
		{
			get
			{
				return ResourceManager.GetString("Date_Paid", resourceCulture);
			}
		}
		public static string DateOfBirth
		{
			get
			{
				return ResourceManager.GetString("DateOfBirth", resourceCulture);
			}
		}
		public static string Day
		{
			get
			{
				return ResourceManager.GetString("Day", resourceCulture);
			}
		}
		/// <summary>
		/// The triple underscore after DEA is part of the key as written. Nothing collapses
		/// repeated underscores before the lookup.
		/// </summary>
		public static string DEA___Diploma_of_Advanced_Studies
		{
			get
			{
				return ResourceManager.GetString("DEA___Diploma_of_Advanced_Studies", resourceCulture);
			}
		}
		public static string Debit
		{
			get
			{
				return ResourceManager.GetString("Debit", resourceCulture);
			}
		}
		public static string Decimal
		{
			get
			{
				return ResourceManager.GetString("Decimal", resourceCulture);
			}
		}
		public static string Decline
		{
			get
			{
				return ResourceManager.GetString("Decline", resourceCulture);
			}
		}
		public static string Decline_reason
		{
			get
			{
				return ResourceManager.GetString("Decline_reason", resourceCulture);
			}
		}
		public static string Declined
		{
			get
			{
				return ResourceManager.GetString("Declined", resourceCulture);
			}
		}
		public static string DEES
		{
			get
			{
				return ResourceManager.GetString("DEES", resourceCulture);
			}
		}
		/// <summary>
		/// Default and the following Defaut are separate keys one letter apart, and each property
		/// returns only its own entry's text.
		/// </summary>
		public static string Default
		{
			get
			{
				return ResourceManager.GetString("Default", resourceCulture);
			}
		}
		public static string Default_template
		{
			get
			{
				return ResourceManager.GetString("Default_template", resourceCulture);
			}
		}
		public static string Defaut
		{
			get
			{
				return ResourceManager.GetString("Defaut", resourceCulture);
			}
		}
		public static string Delete
		{
			get
			{
				return ResourceManager.GetString("Delete", resourceCulture);
			}
		}
		public static string Delete_all_data
		{
			get
			{
				return ResourceManager.GetString("Delete all data", resourceCulture);
			}
		}
		public static string Delete_Count
		{
			get
			{
				return ResourceManager.GetString("Delete Count", resourceCulture);
			}
		}
		public static string Delete_Delete_preview_ones_first
		{
			get
			{
				return ResourceManager.GetString("Delete_Delete_preview_ones_first", resourceCulture);
			}
		}
		public static string Delete_recurring_schedule
		{
			get
			{
				return ResourceManager.GetString("Delete recurring schedule", resourceCulture);
			}
		}
		public static string Delete_this_backup
		{
			get
			{
				return ResourceManager.GetString("Delete this backup", resourceCulture);
			}
		}
		public static string Delete_this_ticket
		{
			get
			{
				return ResourceManager.GetString("Delete this ticket", resourceCulture);
			}
		}
		public static string Deleted
		{
			get
			{
				return ResourceManager.GetString("Deleted", resourceCulture);
			}
		}
		public static string Deleted_successfully
		{
			get
			{
				return ResourceManager.GetString("Deleted_successfully", resourceCulture);
			}
		}
		/// <summary>
		/// The getter returns the stored text with no arguments applied. Callers that expect
		/// something filled in must do it themselves and should allow for a null result when the
		/// entry is absent.
		/// </summary>
		public static string Deleting__0_
		{
			get
			{
				return ResourceManager.GetString("Deleting__0_", resourceCulture);
			}
		}
		public static string Delivered
		{
			get
			{
				return ResourceManager.GetString("Delivered", resourceCulture);
			}
		}
		public static string Delivering
		{
			get
			{
				return ResourceManager.GetString("Delivering", resourceCulture);
			}
		}
		public static string Delivery
		{
			get
			{
				return ResourceManager.GetString("Delivery", resourceCulture);
			}
		}
		/// <summary>
		/// This camel-cased key has no separator between words. Its resource entry must use exactly
		/// that form, not "Delivery Failed" or "Delivery_Failed".
		/// </summary>
		public static string DeliveryFailed
		{
			get
			{
				return ResourceManager.GetString("DeliveryFailed", resourceCulture);
			}
		}
		public static string DeliveryItem
		{
			get
			{
				return ResourceManager.GetString("DeliveryItem", resourceCulture);
			}
		}
		public static string DeliveryOrder
		{
			get
			{
				return ResourceManager.GetString("DeliveryOrder", resourceCulture);
			}
		}
		public static string Department
		{
			get
			{
				return ResourceManager.GetString("Department", resourceCulture);
			}
		}
		public static string Department_Head
		{
			get
			{
				return ResourceManager.GetString("Department_Head", resourceCulture);
			}
		}
		public static string Department_of_Marketing
		{
			get
			{
				return ResourceManager.GetString("Department_of_Marketing", resourceCulture);
			}
		}
		public static string Department_of_Mathematics
		{
			get
			{
				return ResourceManager.GetString("Department_of_Mathematics", resourceCulture);
			}
		}
		public static string Department_of_Physics
		{
			get
			{
				return ResourceManager.GetString("Department_of_Physics", resourceCulture);
			}
		}
		public static string Depending__0_s_should_be_deleted_before_deleting__1_
		{
			get
			{
				return ResourceManager.GetString("Depending__0_s_should_be_deleted_before_deleting__1_", resourceCulture);
			}
		}
		public static string Depending_academics_should_be_deleted_before_deleting_the_section
		{
			get
			{
				return ResourceManager.GetString("Depending_academics_should_be_deleted_before_deleting_the_section", resourceCulture);
			}
		}
		public static string Depending_objects_should_be_deleted_before_deleting_an_activity
		{
			get
			{
				return ResourceManager.GetString("Depending_objects_should_be_deleted_before_deleting_an_activity", resourceCulture);
			}
		}
		public static string Depending_terms_should_be_deleted_before_deleting_the_campaign
		{
			get
			{
				return ResourceManager.GetString("Depending_terms_should_be_deleted_before_deleting_the_campaign", resourceCulture);
			}
		}
		/// <summary>
		/// The numbered segments in this key are plain characters of the entry name. The getter
		/// does no formatting and returns the raw resource text, so any argument substitution
		/// happens in the caller.
		/// </summary>
		public static string Describe__0___1__enrolled_in__2_
		{
			get
			{
				return ResourceManager.GetString("Describe__0___1__enrolled_in__2_", resourceCulture);
			}
		}
		public static string Describe__0__of__1_____2___is_approved_by__3_
		{
			get
			{
				return ResourceManager.GetString("Describe__0__of__1_____2___is_approved_by__3_", resourceCulture);
			}
		}
		public static string Description
		{
			get
			{
				return ResourceManager.GetString("Description", resourceCulture);
			}
		}
		public static string DesignLists_New_Staff
		{
			get
			{
				return ResourceManager.GetString("DesignLists_New_Staff", resourceCulture);
			}
		}
		public static string DesignLists_Staff
		{
			get
			{
				return ResourceManager.GetString("DesignLists_Staff", resourceCulture);
			}
		}
		public static string DESS___Diploma_of_specialized_higher_studies
		{
			get
			{
				return ResourceManager.GetString("DESS___Diploma_of_specialized_higher_studies", resourceCulture);
			}
		}
		/// <summary>
		/// The key "Destination BankAccount Account" mixes spaced words with a camel-cased one. It
		/// must be reproduced exactly, including the repeated word, for the entry to be found.
		/// </summary>
		public static string Destination_BankAccount_Account
		{
			get
			{
				return ResourceManager.GetString("Destination BankAccount Account", resourceCulture);
			}
		}
		public static string Details
		{
			get
			{
				return ResourceManager.GetString("Details", resourceCulture);
			}
		}
		public static string DEUG
		{
			get
			{
				return ResourceManager.GetString("DEUG", resourceCulture);
			}
		}
		public static string Diploma_of_fundamental_studies
		{
			get
			{
				return ResourceManager.GetString("Diploma_of_fundamental_studies", resourceCulture);
			}
		}
		public static string Diploma_of_general_university_studies
		{
			get
			{
				return ResourceManager.GetString("Diploma_of_general_university_studies", resourceCulture);
			}
		}
		public static string Diploma_of_scientific_and_technical_university_studies
		{
			get
			{
				return ResourceManager.GetString("Diploma_of_scientific_and_technical_university_studies", resourceCulture);
			}
		}
		public static string Diplomat
		{
			get
			{
				return ResourceManager.GetString("Diplomat", resourceCulture);
			}
		}
		public static string Discipline
		{
			get
			{
				return ResourceManager.GetString("Discipline", resourceCulture);
			}
		}
		public static string Discipline_not_found
		{
			get
			{
				return ResourceManager.GetString("Discipline_not_found", resourceCulture);
			}
		}
		public static string Discipline_with_same_code_exist
		{
			get
			{
				return ResourceManager.GetString("Discipline_with_same_code_exist", resourceCulture);
			}
		}
		public static string DisciplineAttendanceViewModel_Attendance
		{
			get
			{
				return ResourceManager.GetString("DisciplineAttendanceViewModel_Attendance", resourceCulture);
			}
		}
		public static string Disciplines
		{
			get
			{
				return ResourceManager.GetString("Disciplines", resourceCulture);
			}
		}
		public static string Disciplines_taught
		{
			get
			{
				return ResourceManager.GetString("Disciplines_taught", resourceCulture);
			}
		}
		public static string Disconnected_from_service_account
		{
			get
			{
				return ResourceManager.GetString("Disconnected_from_service_account", resourceCulture);
			}
		}
		public static string Distributor
		{
			get
			{
				return ResourceManager.GetString("Distributor", resourceCulture);
			}
		}
		public static string Do_the_impossible
		{
			get
			{
				return ResourceManager.GetString("Do_the_impossible", resourceCulture);
			}
		}
		public static string Doctoral_Degree
		{
			get
			{
				return ResourceManager.GetString("Doctoral_Degree", resourceCulture);
			}
		}
		/// <summary>
		/// Doctorat and the preceding Doctoral_Degree are unrelated keys, so each returns only its
		/// own entry.
		/// </summary>
		public static string Doctorat
		{
			get
			{
				return ResourceManager.GetString("Doctorat", resourceCulture);
			}
		}
		public static string Document
		{
			get
			{
				return ResourceManager.GetString("Document", resourceCulture);
			}
		}
		public static string Documentation
		{
			get
			{
				return ResourceManager.GetString("Documentation", resourceCulture);
			}
		}
		public static string Documents
		{
			get
			{
				return ResourceManager.GetString("Documents", resourceCulture);
			}
		}
		public static string Donations
		{
			get
			{
				return ResourceManager.GetString("Donations", resourceCulture);
			}
		}
		public static string Done
		{
			get
			{
				return ResourceManager.GetString("Done", resourceCulture);
			}
		}
		/// <summary>
		/// DoubleClosedBrakets and DoubleOpenBrakets return whatever text their entries hold. Both
		/// key spellings must be kept exactly as written here, or the lookups return null.
		/// </summary>
		public static string DoubleClosedBrakets
		{
			get
			{
				return ResourceManager.GetString("DoubleClosedBrakets", resourceCulture);
			}
		}
		public static string DoubleOpenBrakets
		{
			get
			{
				return ResourceManager.GetString("DoubleOpenBrakets", resourceCulture);
			}
		}
		public static string Download
		{
			get
			{
				return ResourceManager.GetString("Download", resourceCulture);
			}
		}
		public static string Download_galneTra
		{
			get
			{
				return ResourceManager.GetString("Download_galneTra", resourceCulture);
			}
		}
		/// <summary>
		/// Download_galneTra above keeps underscores, while this property looks up "Download galneTra
		/// from" with spaces. The two share a prefix but resolve separate entries.
		/// </summary>
		public static string Download_galneTra_from
		{
			get
			{
				return ResourceManager.GetString("Download galneTra from", resourceCulture);
			}
		}
		public static string Download_Manual
		{
			get
			{
				return ResourceManager.GetString("Download Manual", resourceCulture);
			}
		}
		public static string Download_PDF
		{
			get
			{
				return ResourceManager.GetString("Download PDF", resourceCulture);
			}
		}
		public static string Downloaded_successfully
		{
			get
			{
				return ResourceManager.GetString("Downloaded_successfully", resourceCulture);
			}
		}
		public static string Dropdown
		{
			get
			{
				return ResourceManager.GetString("Dropdown", resourceCulture);
			}
		}
		public static string Dropped
		{
			get
			{
				return ResourceManager.GetString("Dropped", resourceCulture);
			}
		}
		public static string Due
		{
			get
			{
				return ResourceManager.GetString("Due", resourceCulture);
			}
		}
		/// <summary>
		/// The returned text is raw. If the entry is missing in every culture, the null result will
		/// make string.Format throw ArgumentNullException when a caller formats it.
		/// </summary>
		public static string Due__0_C2_
		{
			get
			{
				return ResourceManager.GetString("Due__0_C2_", resourceCulture);
			}
		}
		/// <summary>
		/// Due_Date's key "Due Date" and the next property's "DUE_DATE_" differ in case, separator
		/// and trailing underscore. Due, Due_Date and DUE_DATE_ therefore each need their own entry
		/// for every culture.
		/// </summary>
		public static string Due_Date
		{
			get
			{
				return ResourceManager.GetString("Due Date", resourceCulture);
			}
		}
		public static string DUE_DATE_
		{
			get
			{
				return ResourceManager.GetString("DUE_DATE_", resourceCulture);
			}
		}
		public static string Duplicate_attendance_ticket
		{
			get
			{
				return ResourceManager.GetString("Duplicate_attendance_ticket", resourceCulture);
			}
		}
		public static string Duration
		{
			get
			{
				return ResourceManager.GetString("Duration", resourceCulture);
			}
		}
		public static string DUT___Technical_University_degree
		{
			get
			{
				return ResourceManager.GetString("DUT___Technical_University_degree", resourceCulture);
			}
		}
		public static string Economy
		{
			get
			{
				return ResourceManager.GetString("Economy", resourceCulture);
			}
		}
		public static string Edit
		{
			get
			{
				return ResourceManager.GetString("Edit", resourceCulture);
			}
		}
		public static string Edit_school
		{
			get
			{
				return ResourceManager.GetString("Edit school", resourceCulture);
			}
		}
		public static string Edited
		{
			get
			{
				return ResourceManager.GetString("Edited", resourceCulture);
			}
		}
		public static string Editing
		{
			get
			{
				return ResourceManager.GetString("Editing", resourceCulture);
			}
		}
		public static string Edits_Count
		{
			get
			{
				return ResourceManager.GetString("Edits Count", resourceCulture);
			}
		}
		/// <summary>
		/// The key contains a space where the property name has an underscore, so the resource
		/// entry must be named "Educational Background".
		/// </summary>
		public static string Educational_Background
		{
			get
			{
				return ResourceManager.GetString("Educational Background", resourceCulture);
			}
		}
		public static string EducationSystem
		{
			get
			{
				return ResourceManager.GetString("EducationSystem", resourceCulture);
			}
		}
		public static string Either__0__or__1__must_be_specified
		{
			get
			{
				return ResourceManager.GetString("Either__0__or__1__must_be_specified", resourceCulture);
			}
		}
		public static string Electricity
		{
			get
			{
				return ResourceManager.GetString("Electricity", resourceCulture);
			}
		}
		public static string Elementary
		{
			get
			{
				return ResourceManager.GetString("Elementary", resourceCulture);
			}
		}
		public static string Email
		{
			get
			{
				return ResourceManager.GetString("Email", resourceCulture);
			}
		}
		public static string Email__0__is_already_delivered_
		{
			get
			{
				return ResourceManager.GetString("Email__0__is_already_delivered_", resourceCulture);
			}
		}
		public static string Email_Delivery
		{
			get
			{
				return ResourceManager.GetString("Email_Delivery", resourceCulture);
			}
		}
		public static string Email_download_link
		{
			get
			{
				return ResourceManager.GetString("Email download link", resourceCulture);
			}
		}
		public static string Email_not_valid
		{
			get
			{
				return ResourceManager.GetString("Email_not_valid", resourceCulture);
			}
		}
		public static string Emails_Servers
		{
			get
			{
				return ResourceManager.GetString("Emails_Servers", resourceCulture);
			}
		}
		/// <summary>
		/// This upper-case key ends in an underscore. A differently cased entry would not match,
		/// because lookups are case-sensitive unless the manager's IgnoreCase flag is set.
		/// </summary>
		public static string EMERGENCY_CONTACT_NUMBER_
		{
			get
			{
				return ResourceManager.GetString("EMERGENCY_CONTACT_NUMBER_", resourceCulture);
			}
		}
		public static string End_Date
		{
			get
			{
				return ResourceManager.GetString("End_Date", resourceCulture);
			}
		}
		/// <summary>
		/// "End Row" uses a space, while End_Date and End_Time nearby keep underscores. Each key
		/// must match its own entry form.
		/// </summary>
		public static string End_Row
		{
			get
			{
				return ResourceManager.GetString("End Row", resourceCulture);
			}
		}
		public static string End_Time
		{
			get
			{
				return ResourceManager.GetString("End_Time", resourceCulture);
			}
		}
		public static string Ends_At
		{
			get
			{
				return ResourceManager.GetString("Ends At", resourceCulture);
			}
		}
		public static string Ends_On
		{
			get
			{
				return ResourceManager.GetString("Ends On", resourceCulture);
			}
		}
		public static string Engineering
		{
			get
			{
				return ResourceManager.GetString("Engineering", resourceCulture);
			}
		}
		public static string English
		{
			get
			{
				return ResourceManager.GetString("English", resourceCulture);
			}
		}
		/// <summary>
		/// Enroll, Enroll_A_Student, Enroll_students and "Enroll students to courses" are
		/// independent keys despite the shared prefix. One uses underscores and another spaces for
		/// similar wording.
		/// </summary>
		public static string Enroll
		{
			get
			{
				return ResourceManager.GetString("Enroll", resourceCulture);
			}
		}
		public static string Enroll_A_Student
		{
			get
			{
				return ResourceManager.GetString("Enroll_A_Student", resourceCulture);
			}
		}
		public static string Enroll_students
		{
			get
			{
				return ResourceManager.GetString("Enroll_students", resourceCulture);
			}
		}
		public static string Enroll_students_to_courses
		{
			get
			{
				return ResourceManager.GetString("Enroll students to courses", resourceCulture);
			}
		}
		public static string Enrolled
		{
			get
			{
				// As in every getter above, a key that no culture defines yields null rather than
				// an exception. MissingManifestResourceException arises only when no resource set,
				// neutral included, can be loaded. Every key is a non-null literal, so GetString's
				// ArgumentNullException for a null name cannot occur.
				return ResourceManager.GetString("Enrolled", resourceCulture);
			}
		}
    }
}
