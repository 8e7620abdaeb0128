namespace galneTra.Academics.ViewModels.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class R {

        /// <summary>
        ///   Looks up a localized string similar to Server stopping....
        /// </summary>
        public static string ServerStatus_stopping___ {
            get {
                return ResourceManager.GetString("ServerStatus_stopping___", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Service Account.
        /// </summary>
        public static string Service_Account {
            get {
                return ResourceManager.GetString("Service_Account", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Session.
        /// </summary>
        public static string Session {
            get {
                return ResourceManager.GetString("Session", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sessions.
        /// </summary>
        public static string Sessions {
            get {
                return ResourceManager.GetString("Sessions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Severe debt.
        /// </summary>
        public static string Severe_debt {
            get {
                return ResourceManager.GetString("Severe_debt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sheet and rows to import.
        /// </summary>
        public static string Sheet_and_rows_to_import {
            get {
                return ResourceManager.GetString("Sheet_and_rows_to_import", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sheet Name.
        /// </summary>
        public static string Sheet_Name {
            get {
                return ResourceManager.GetString("Sheet_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shipping method &apos;{0}&apos; for order {1} is not supported..
        /// </summary>
        public static string Shipping_method__0__for_order__1__is_not_supported_ {
            get {
                return ResourceManager.GetString("Shipping_method__0__for_order__1__is_not_supported_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Background Graphics.
        /// </summary>
        public static string Show_Background_Graphics {
            get {
                return ResourceManager.GetString("Show_Background_Graphics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Footer.
        /// </summary>
        public static string Show_Footer {
            get {
                return ResourceManager.GetString("Show_Footer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Qr Code.
        /// </summary>
        public static string Show_Qr_Code {
            get {
                return ResourceManager.GetString("Show_Qr_Code", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Rank.
        /// </summary>
        public static string Show_Rank {
            get {
                return ResourceManager.GetString("Show Rank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show School Logo.
        /// </summary>
        public static string Show_School_Logo {
            get {
                return ResourceManager.GetString("Show_School_Logo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Student Photo.
        /// </summary>
        public static string Show_Student_Photo {
            get {
                return ResourceManager.GetString("Show_Student_Photo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sign up for our newsletters and exciting new features updates!.
        /// </summary>
        public static string Sign_up_for_our_newsletters_and_exciting_new_features_updates {
            get {
                return ResourceManager.GetString("Sign_up_for_our_newsletters_and_exciting_new_features_updates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Signature / stamp of the cashier.
        /// </summary>
        public static string Signature___stamp_of_the_cashier {
            get {
                return ResourceManager.GetString("Signature___stamp_of_the_cashier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Signatures.
        /// </summary>
        public static string Signatures {
            get {
                return ResourceManager.GetString("Signatures", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Simple.
        /// </summary>
        public static string Simple {
            get {
                return ResourceManager.GetString("Simple", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart.
        /// </summary>
        public static string Smart {
            get {
                return ResourceManager.GetString("Smart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMS Balance:.
        /// </summary>
        public static string SMS_Balance_ {
            get {
                return ResourceManager.GetString("SMS_Balance_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMS Delivered:.
        /// </summary>
        public static string SMS_Delivered_ {
            get {
                return ResourceManager.GetString("SMS_Delivered_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMS Messages To Students, Parents and School Staff.
        /// </summary>
        public static string SMS_messages_to_students__parents_and_school_staff {
            get {
                return ResourceManager.GetString("SMS_messages_to_students__parents_and_school_staff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMS Packs To Send SMS Messages To Students, Parents And School Staff.
        /// </summary>
        public static string SMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff {
            get {
                return ResourceManager.GetString("SMS_packs_to_send_SMS_messages_to_students__parents_and_school_staff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sms Providers.
        /// </summary>
        public static string Sms_Providers {
            get {
                return ResourceManager.GetString("Sms_Providers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sms sent to {0} successfully..
        /// </summary>
        public static string Sms_sent_to__0__successfully_ {
            get {
                return ResourceManager.GetString("Sms_sent_to__0__successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to enqueue job for sms delivery: {0}.
        /// </summary>
        public static string SmsService_Enqueue_Failed_to_enqueue_job_for_sms_delivery__0__ {
            get {
                return ResourceManager.GetString("SmsService_Enqueue_Failed_to_enqueue_job_for_sms_delivery__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Snacks.
        /// </summary>
        public static string Snacks {
            get {
                return ResourceManager.GetString("Snacks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Software Engineering.
        /// </summary>
        public static string Software_Engineering {
            get {
                return ResourceManager.GetString("Software_Engineering", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Solvents &apos;{0}&apos;, &apos;{1}&apos;, &apos;{2}&apos; or &apos;{3}&apos; is required..
        /// </summary>
        public static string Solvents__0____1____2__or__3__is_required_ {
            get {
                return ResourceManager.GetString("Solvents__0____1____2__or__3__is_required_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Something went wrong.
        /// </summary>
        public static string Something_went_wrong {
            get {
                return ResourceManager.GetString("Something_went_wrong", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source AccountBook Account.
        /// </summary>
        public static string Source_AccountBook_Account {
            get {
                return ResourceManager.GetString("Source_AccountBook_Account", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source and destination inventory cultures do not match. Source: &apos;{0}&apos;, Destination: &apos;{1}&apos;..
        /// </summary>
        public static string Source_and_destination_inventory_cultures_do_not_match__Source___0___Destination___1_ {
            get {
                return ResourceManager.GetString("Source_and_destination_inventory_cultures_do_not_match__Source___0___Destination___1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to South Africa.
        /// </summary>
        public static string South_Africa {
            get {
                return ResourceManager.GetString("South_Africa", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Special.
        /// </summary>
        public static string Special {
            get {
                return ResourceManager.GetString("Special", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specialties.
        /// </summary>
        public static string Specialties {
            get {
                return ResourceManager.GetString("Specialties", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specialties of &apos;{0}&apos;.
        /// </summary>
        public static string Specialties_of__0_ {
            get {
                return ResourceManager.GetString("Specialties_of__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Split.
        /// </summary>
        public static string Split {
            get {
                return ResourceManager.GetString("Split", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sports.
        /// </summary>
        public static string Sports {
            get {
                return ResourceManager.GetString("Sports", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SSL Encrypted.
        /// </summary>
        public static string SSL_Encrypted {
            get {
                return ResourceManager.GetString("SSL_Encrypted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This site is secured with {0}.
        /// </summary>
        public static string SSL_Tooltip {
            get {
                return ResourceManager.GetString("SSL_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Absence Count.
        /// </summary>
        public static string Staff_Absence_Count {
            get {
                return ResourceManager.GetString("Staff_Absence_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Attendance Rate.
        /// </summary>
        public static string Staff_Attendance_Rate {
            get {
                return ResourceManager.GetString("Staff_Attendance_Rate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Description.
        /// </summary>
        public static string Staff_Description {
            get {
                return ResourceManager.GetString("Staff_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff is busy.
        /// </summary>
        public static string Staff_is_busy {
            get {
                return ResourceManager.GetString("Staff_is_busy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff List.
        /// </summary>
        public static string Staff_List {
            get {
                return ResourceManager.GetString("Staff_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff not found.
        /// </summary>
        public static string Staff_not_found {
            get {
                return ResourceManager.GetString("Staff_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff not valide.
        /// </summary>
        public static string Staff_not_valide {
            get {
                return ResourceManager.GetString("Staff_not_valide", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Number.
        /// </summary>
        public static string Staff_Number {
            get {
                return ResourceManager.GetString("Staff_Number", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff privileges.
        /// </summary>
        public static string Staff_privileges {
            get {
                return ResourceManager.GetString("Staff_privileges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Tardiness Count.
        /// </summary>
        public static string Staff_Tardiness_Count {
            get {
                return ResourceManager.GetString("Staff_Tardiness_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staff Tardiness Rate.
        /// </summary>
        public static string Staff_Tardiness_Rate {
            get {
                return ResourceManager.GetString("Staff_Tardiness_Rate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staffs.
        /// </summary>
        public static string Staffs {
            get {
                return ResourceManager.GetString("Staffs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Staffs..
        /// </summary>
        public static string Staffs_ {
            get {
                return ResourceManager.GetString("Staffs_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure to delete {0} from the database ?.
        /// </summary>
        public static string StaffsView_Are_you_sure_to_delete__0__from_the_database__ {
            get {
                return ResourceManager.GetString("StaffsView_Are_you_sure_to_delete__0__from_the_database__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Date.
        /// </summary>
        public static string Start_Date {
            get {
                return ResourceManager.GetString("Start_Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The start date should not be greater than the end date.
        /// </summary>
        public static string Start_date_should_not_be_greater_than_end_date {
            get {
                return ResourceManager.GetString("Start_date_should_not_be_greater_than_end_date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Directly Using galneTra.
        /// </summary>
        public static string Start_Directly_Using_galneTra {
            get {
                return ResourceManager.GetString("Start_Directly_Using_galneTra", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Row.
        /// </summary>
        public static string Start_Row {
            get {
                return ResourceManager.GetString("Start_Row", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Time.
        /// </summary>
        public static string Start_Time {
            get {
                return ResourceManager.GetString("Start_Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The start time must be higher than the end time.
        /// </summary>
        public static string Start_time_higher_to_end_time {
            get {
                return ResourceManager.GetString("Start_time_higher_to_end_time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starting....
        /// </summary>
        public static string starting____ {
            get {
                return ResourceManager.GetString("starting____", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starting local server...
        /// </summary>
        public static string Starting_local_server___ {
            get {
                return ResourceManager.GetString("Starting_local_server___", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starts At.
        /// </summary>
        public static string Starts_At {
            get {
                return ResourceManager.GetString("Starts_At", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starts On.
        /// </summary>
        public static string Starts_On {
            get {
                return ResourceManager.GetString("Starts_On", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Startup.
        /// </summary>
        public static string Startup {
            get {
                return ResourceManager.GetString("Startup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stationary.
        /// </summary>
        public static string Stationary {
            get {
                return ResourceManager.GetString("Stationary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string Status_Label {
            get {
                return ResourceManager.GetString("Status_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stopped.
        /// </summary>
        public static string Stopped {
            get {
                return ResourceManager.GetString("Stopped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stopping....
        /// </summary>
        public static string Stopping {
            get {
                return ResourceManager.GetString("Stopping", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checkout completed: payment {0} updated from cart {1}.
        /// </summary>
        public static string StripeService_CheckoutCompleted_ {
            get {
                return ResourceManager.GetString("StripeService_CheckoutCompleted_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student.
        /// </summary>
        public static string Student {
            get {
                return ResourceManager.GetString("Student", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student &apos;{0}&apos; cannot enroll in &apos;{1}&apos;: Already enrolled in another section..
        /// </summary>
        public static string Student__0__cannot_enroll_in__1___Already_enrolled_in_another_section {
            get {
                return ResourceManager.GetString("Student__0__cannot_enroll_in__1___Already_enrolled_in_another_section", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student &apos;{0}&apos; cannot enroll in &apos;{1}&apos;. Already enrolled in another track..
        /// </summary>
        public static string Student__0__cannot_enroll_in__1___Already_enrolled_in_another_track {
            get {
                return ResourceManager.GetString("Student__0__cannot_enroll_in__1___Already_enrolled_in_another_track", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student &apos;{0}&apos; has {1} in unpaid fees.
        /// </summary>
        public static string Student__0__has__1__in_unpaid_fees_ {
            get {
                return ResourceManager.GetString("Student__0__has__1__in_unpaid_fees_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student &apos;{0}&apos; is already enrolled in &apos;{1}&apos;.
        /// </summary>
        public static string Student__0__is_already_enrolled_in__1_ {
            get {
                return ResourceManager.GetString("Student__0__is_already_enrolled_in__1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student &apos;{0}&apos; is not enrolled in any level yet.
        /// </summary>
        public static string Student__0__is_not_enrolled_in_any_level_yet_ {
            get {
                return ResourceManager.GetString("Student__0__is_not_enrolled_in_any_level_yet_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Account Statement.
        /// </summary>
        public static string Student_Account_Statement {
            get {
                return ResourceManager.GetString("Student_Account_Statement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Card.
        /// </summary>
        public static string STUDENT_CARD {
            get {
                return ResourceManager.GetString("STUDENT_CARD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student enrolled in the following program:.
        /// </summary>
        public static string Student_enrolled_in_the_following_program_ {
            get {
                return ResourceManager.GetString("Student_enrolled_in_the_following_program_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student ID.
        /// </summary>
        public static string Student_ID {
            get {
                return ResourceManager.GetString("Student_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Identity Card.
        /// </summary>
        public static string Student_Identity_Card {
            get {
                return ResourceManager.GetString("Student_Identity_Card", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Identity Card Description.
        /// </summary>
        public static string Student_Identity_Card_Description {
            get {
                return ResourceManager.GetString("Student_Identity_Card_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Management.
        /// </summary>
        public static string Student_Management {
            get {
                return ResourceManager.GetString("Student_Management", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [{0}]: Your results for {1} are {2}. Congratulations!.
        /// </summary>
        public static string Student_Marks_Send_Sms_Template {
            get {
                return ResourceManager.GetString("Student_Marks_Send_Sms_Template", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Report Card.
        /// </summary>
        public static string Student_Report_Card {
            get {
                return ResourceManager.GetString("Student_Report_Card", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Space.
        /// </summary>
        public static string Student_Space {
            get {
                return ResourceManager.GetString("Student_Space", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student with account &apos;{0}&apos; born on &apos;{1:d}&apos; already exists..
        /// </summary>
        public static string Student_with_account__0__born_on__1_d__already_exists {
            get {
                return ResourceManager.GetString("Student_with_account__0__born_on__1_d__already_exists", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student and group or academic specified are not from the same school.
        /// </summary>
        public static string StudentAndGroupMustBeFromSameSchoolRule {
            get {
                return ResourceManager.GetString("StudentAndGroupMustBeFromSameSchoolRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student can&apos;t create a duplicate of his account when firstName, middleName, lastName and gender are similar.
        /// </summary>
        public static string StudentCanNotCreateDuplicateRule {
            get {
                return ResourceManager.GetString("StudentCanNotCreateDuplicateRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student can&apos;t create a duplicate of his account with the same firstName, lastName and gender that is enrolled in another student account.
        /// </summary>
        public static string StudentCanNotCreateDuplicateWithSameAccountRule {
            get {
                return ResourceManager.GetString("StudentCanNotCreateDuplicateWithSameAccountRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student can&apos;t deleted due to active enrollment rule.
        /// </summary>
        public static string StudentCanNotDeleteWithActiveEnrollmentRule {
            get {
                return ResourceManager.GetString("StudentCanNotDeleteWithActiveEnrollmentRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Student can&apos;t be updated when enrolled to next grade.
        /// </summary>
        public static string StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule {
            get {
                return ResourceManager.GetString("StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student can&apos;t be admitted to a group which is private and not owned by the same academic..
        /// </summary>
        public static string StudentIsAdmittedToGroupRule {
            get {
                return ResourceManager.GetString("StudentIsAdmittedToGroupRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student.
        /// </summary>
        public static string StudentModule {
            get {
                return ResourceManager.GetString("StudentModule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student can&apos;t be deleted from the database.
        /// </summary>
        public static string StudentMustNotBeDeletedRule {
            get {
                return ResourceManager.GetString("StudentMustNotBeDeletedRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule. The student can enroll to another track if not enrolled in one.
        /// </summary>
        public static string StudentNotEnrolledToOtherTrackRule {
            get {
                return ResourceManager.GetString("StudentNotEnrolledToOtherTrackRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student is enrolled to the same level and track.
        /// </summary>
        public static string StudentNotEnrolledToSameLevelAndTrackRule {
            get {
                return ResourceManager.GetString("StudentNotEnrolledToSameLevelAndTrackRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Siblings must not be enrolled in parallel sections..
        /// </summary>
        public static string StudentNotOnParallelSectionRule {
            get {
                return ResourceManager.GetString("StudentNotOnParallelSectionRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Student Number.
        /// </summary>
        public static string StudentNumber {
            get {
                return ResourceManager.GetString("StudentNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students.
        /// </summary>
        public static string Students {
            get {
                return ResourceManager.GetString("Students", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students Absences Count.
        /// </summary>
        public static string Students_Absences_Count {
            get {
                return ResourceManager.GetString("Students_Absences_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students cards have been generated successfully.
        /// </summary>
        public static string Students_cards_have_been_generated_successfully_ {
            get {
                return ResourceManager.GetString("Students_cards_have_been_generated_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students enrolled.
        /// </summary>
        public static string Students_enrolled {
            get {
                return ResourceManager.GetString("Students_enrolled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students Enrolled in &apos;{0}&apos;.
        /// </summary>
        public static string Students_Enrolled_in__0_ {
            get {
                return ResourceManager.GetString("Students_Enrolled_in__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students enrolled in this class will show up here.
        /// </summary>
        public static string Students_enrolled_in_this_class_will_show_up_here {
            get {
                return ResourceManager.GetString("Students_enrolled_in_this_class_will_show_up_here", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students List.
        /// </summary>
        public static string Students_List {
            get {
                return ResourceManager.GetString("Students_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students Management.
        /// </summary>
        public static string Students_Management {
            get {
                return ResourceManager.GetString("Students_Management", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students Reached.
        /// </summary>
        public static string Students_Reached {
            get {
                return ResourceManager.GetString("Students_Reached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students Tardiness Count.
        /// </summary>
        public static string Students_Tardiness_Count {
            get {
                return ResourceManager.GetString("Students_Tardiness_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students taught.
        /// </summary>
        public static string Students_taught {
            get {
                return ResourceManager.GetString("Students_taught", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Students to enroll.
        /// </summary>
        public static string Students_to_enroll {
            get {
                return ResourceManager.GetString("Students to enroll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Studies Management.
        /// </summary>
        public static string Studies_Management {
            get {
                return ResourceManager.GetString("Studies_Management", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Study Activities.
        /// </summary>
        public static string Study_Activities {
            get {
                return ResourceManager.GetString("Study_Activities", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Study Plan.
        /// </summary>
        public static string Study_Plan {
            get {
                return ResourceManager.GetString("Study_Plan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Study Planning.
        /// </summary>
        public static string Study_Planning {
            get {
                return ResourceManager.GetString("Study_Planning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Study Space.
        /// </summary>
        public static string Study_Space {
            get {
                return ResourceManager.GetString("Study_Space", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Study System.
        /// </summary>
        public static string Study_System {
            get {
                return ResourceManager.GetString("Study_System", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attendance/{0:d}.
        /// </summary>
        public static string StudyPlanning_Attendance__0_ {
            get {
                return ResourceManager.GetString("StudyPlanning_Attendance__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Successful.
        /// </summary>
        public static string Succeeded {
            get {
                return ResourceManager.GetString("Succeeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to As you wished There your new password credentials &lt;b&gt;&apos;{0}|{1}&apos;&lt;/b&gt;.
        /// </summary>
        public static string Success_your_new_password_is___0_ {
            get {
                return ResourceManager.GetString("Success_your_new_password_is___0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Successfully Connected To.
        /// </summary>
        public static string Successfully_Connected_To {
            get {
                return ResourceManager.GetString("Successfully_Connected_To", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sum collected superior to 100% of the group income. The attribution of the new installments will be canceled..
        /// </summary>
        public static string Sum_collected_superior_to_100__of_group_income {
            get {
                return ResourceManager.GetString("Sum_collected_superior_to_100__of_group_income", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sun.
        /// </summary>
        public static string Sun {
            get {
                return ResourceManager.GetString("Sun", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sunday.
        /// </summary>
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supervised by {0}.
        /// </summary>
        public static string Supervised_by__0_ {
            get {
                return ResourceManager.GetString("Supervised_by__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supervisors.
        /// </summary>
        public static string Supervisors {
            get {
                return ResourceManager.GetString("Supervisors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Support.
        /// </summary>
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surgery.
        /// </summary>
        public static string Surgery {
            get {
                return ResourceManager.GetString("Surgery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Take attendance.
        /// </summary>
        public static string Take_attendance {
            get {
                return ResourceManager.GetString("Take_attendance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tardiness of &apos;{0}&apos; times in &apos;{1}&apos; minutes.
        /// </summary>
        public static string Tardiness__0__times_in__1__mins {
            get {
                return ResourceManager.GetString("Tardiness__0__times_in__1__mins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tardiness Count.
        /// </summary>
        public static string Tardiness_Count {
            get {
                return ResourceManager.GetString("Tardiness_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tardiness Rate.
        /// </summary>
        public static string Tardiness_Rate {
            get {
                return ResourceManager.GetString("Tardiness_Rate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Entry.
        /// </summary>
        public static string TaskEntry {
            get {
                return ResourceManager.GetString("TaskEntry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tax.
        /// </summary>
        public static string Tax {
            get {
                return ResourceManager.GetString("Tax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teacher.
        /// </summary>
        public static string Teacher {
            get {
                return ResourceManager.GetString("Teacher", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teacher needed.
        /// </summary>
        public static string Teacher_needed {
            get {
                return ResourceManager.GetString("Teacher_needed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a teacher for &apos;{0}&apos;.
        /// </summary>
        public static string Teacher_OnClick_Choose_a_teacher_for__0_ {
            get {
                return ResourceManager.GetString("Teacher_OnClick_Choose_a_teacher_for__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teacher Space.
        /// </summary>
        public static string Teacher_Space {
            get {
                return ResourceManager.GetString("Teacher_Space", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teachers.
        /// </summary>
        public static string Teachers {
            get {
                return ResourceManager.GetString("Teachers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teachers Council.
        /// </summary>
        public static string Teachers_Council {
            get {
                return ResourceManager.GetString("Teachers_Council", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teachers Council Decision.
        /// </summary>
        public static string Teachers_Council_Decision {
            get {
                return ResourceManager.GetString("Teachers_Council_Decision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teachers &apos;{0}&apos;.
        /// </summary>
        public static string Teachers_Header {
            get {
                return ResourceManager.GetString("Teachers_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Technology &amp; Equipment.
        /// </summary>
        public static string Technology___Equipment {
            get {
                return ResourceManager.GetString("Technology___Equipment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ten Point &apos;{0}&apos; Numerical Grading.
        /// </summary>
        public static string Ten_Point__0__Numerical_Grading {
            get {
                return ResourceManager.GetString("Ten_Point__0__Numerical_Grading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ten Point Numerical Grading.
        /// </summary>
        public static string Ten_Point_Numerical_Grading {
            get {
                return ResourceManager.GetString("Ten_Point_Numerical_Grading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Term Description.
        /// </summary>
        public static string Term_Description {
            get {
                return ResourceManager.GetString("Term_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terms.
        /// </summary>
        public static string Terms {
            get {
                return ResourceManager.GetString("Terms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to terms of use.
        /// </summary>
        public static string terms_of_use {
            get {
                return ResourceManager.GetString("terms_of_use", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The software is provided &quot;as is&quot;, without warranty of any kind, express or implied, including but not limited to the warranties of merchantability, fitness for a particular purpose and noninfringement. In no event shall the authors or copyright holders be liable for any claim, damages or other liability, whether in an action of contract, tort or otherwise, arising from, out of or in connection with the software or the use or other dealings in the software..
        /// </summary>
        public static string TermsOfServiceText {
            get {
                return ResourceManager.GetString("TermsOfServiceText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test Sms.
        /// </summary>
        public static string Test_Sms {
            get {
                return ResourceManager.GetString("Test_Sms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Testing data added successfully. You can delete all data from setting after you finished testing!.
        /// </summary>
        public static string Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_ {
            get {
                return ResourceManager.GetString("Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text too long.
        /// </summary>
        public static string Text_too_long {
            get {
                return ResourceManager.GetString("Text_too_long", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you for choosing.
        /// </summary>
        public static string Thank_you_for_choosing {
            get {
                return ResourceManager.GetString("Thank_you_for_choosing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you for your business!.
        /// </summary>
        public static string Thank_You_For_Your_Business_ {
            get {
                return ResourceManager.GetString("Thank_You_For_Your_Business_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you for your feedback.
        /// </summary>
        public static string Thank_you_for_your_feedback {
            get {
                return ResourceManager.GetString("Thank_you_for_your_feedback", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; has expired since &apos;{1}&apos; and can no longer be approved..
        /// </summary>
        public static string The__0__has_expired_since__1__and_can_no_longer_be_approved_ {
            get {
                return ResourceManager.GetString("The__0__has_expired_since__1__and_can_no_longer_be_approved_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; is already &apos;{1}&apos;.
        /// </summary>
        public static string The__0__is_already__1_ {
            get {
                return ResourceManager.GetString("The__0__is_already__1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; is cancelled successfully..
        /// </summary>
        public static string The__0__is_cancelled_successfully_ {
            get {
                return ResourceManager.GetString("The__0__is_cancelled_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; is not yet due for approval at &apos;{1}&apos;. Please try again after &apos;{2}&apos;..
        /// </summary>
        public static string The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_ {
            get {
                return ResourceManager.GetString("The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; is successfully completed..
        /// </summary>
        public static string The__0__is_successfully_completed_ {
            get {
                return ResourceManager.GetString("The__0__is_successfully_completed_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;{0}&apos; is successfully submitted to &apos;{1}&apos; for approval..
        /// </summary>
        public static string The__0__is_successfully_submitted_to__1__for_approval_ {
            get {
                return ResourceManager.GetString("The__0__is_successfully_submitted_to__1__for_approval_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The activity require a room.
        /// </summary>
        public static string The_activity_require_a_room {
            get {
                return ResourceManager.GetString("The_activity_require_a_room", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The activity require a teacher.
        /// </summary>
        public static string The_activity_require_a_teacher {
            get {
                return ResourceManager.GetString("The_activity_require_a_teacher", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Capacity of &apos;{0}&apos; is limited to &apos;{1}&apos; students.
        /// </summary>
        public static string The_Capacity_of__0__is_limited_to__1__students {
            get {
                return ResourceManager.GetString("The_Capacity_of__0__is_limited_to__1__students", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The database is currently in use, do you want to restart?.
        /// </summary>
        public static string The_database_is_currently_in_use__do_you_want_to_restart__ {
            get {
                return ResourceManager.GetString("The_database_is_currently_in_use__do_you_want_to_restart__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Director.
        /// </summary>
        public static string The_Director {
            get {
                return ResourceManager.GetString("The_Director", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The discipline is not &apos;{0}&apos; specialty.
        /// </summary>
        public static string The_discipline_is_not__0__specialty {
            get {
                return ResourceManager.GetString("The_discipline_is_not__0__specialty", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to the enrollment id already exist.
        /// </summary>
        public static string The_enrollment_id_already_exist {
            get {
                return ResourceManager.GetString("The_enrollment_id_already_exist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Enrollment number &apos;{0}&apos; is already in use by &apos;{1}&apos; &apos;{2}&apos;, enrolled to &apos;{3}&apos; &apos;{4}&apos;. Please choose a different number..
        /// </summary>
        public static string The_enrollment_number__0__is_already_in_use_by__1___2__enrolled_to__3___4__Please_choose_a_different_number_ {
            get {
                return ResourceManager.GetString("The_enrollment_number__0__is_already_in_use_by__1___2__enrolled_to__3___4__Please_choose_a_different_number_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license signature and data does not match. This usually happens when a license file is corrupted or has been altered..
        /// </summary>
        public static string The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_ {
            get {
                return ResourceManager.GetString("The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The max length for sms is &apos;{0}&apos; characters.
        /// </summary>
        public static string The_max_length_for_sms_is__0__characters {
            get {
                return ResourceManager.GetString("The_max_length_for_sms_is__0__characters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The maximum is &apos;{0}&apos;.
        /// </summary>
        public static string The_maximum_is__0_ {
            get {
                return ResourceManager.GetString("The_maximum_is__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The minimum is &apos;{0}&apos;.
        /// </summary>
        public static string The_minimum_is__0_ {
            get {
                return ResourceManager.GetString("The_minimum_is__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The modern solution for your school management.
        /// </summary>
        public static string The_modern_solution_for_your_school_management {
            get {
                return ResourceManager.GetString("The_modern_solution_for_your_school_management", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The month of &apos;{0}&apos; (MMMM).
        /// </summary>
        public static string The_month_of__0_MMMM_ {
            get {
                return ResourceManager.GetString("The_month_of__0_MMMM_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The operation was canceled..
        /// </summary>
        public static string The_operation_was_canceled_ {
            get {
                return ResourceManager.GetString("The_operation_was_canceled_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Principal.
        /// </summary>
        public static string The_Principal {
            get {
                return ResourceManager.GetString("The_Principal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recipient accountBook account must approve the transfer before it is completed. Only after the recipient approves will the transfer be finalized and the sent amount deducted from your account..
        /// </summary>
        public static string The_recipient_accountBook_account_must_approve_the_transfer_before_it_is_completed_ {
            get {
                return ResourceManager.GetString("The_recipient_accountBook_account_must_approve_the_transfer_before_it_is_completed_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The record you attempted to update.
        /// </summary>
        public static string The_record_you_attempted_to_update {
            get {
                return ResourceManager.GetString("The_record_you_attempted_to_update", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The schedule does not have any occurrence..
        /// </summary>
        public static string The_schedule_does_not_have_any_occurrence {
            get {
                return ResourceManager.GetString("The_schedule_does_not_have_any_occurrence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student and group or academic specified are not from the same school..
        /// </summary>
        public static string The_student_and_group_or_academic_specified_are_not_from_the_same_school {
            get {
                return ResourceManager.GetString("The_student_and_group_or_academic_specified_are_not_from_the_same_school", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The student number &apos;{0}&apos; is already in use by &apos;{1}&apos; &apos;{2}&apos; &apos;{3}&apos;. Please choose a different number..
        /// </summary>
        public static string The_student_number__0__is_already_in_use_by__1___2___3__Please_choose_a_different_number_ {
            get {
                return ResourceManager.GetString("The_student_number__0__is_already_in_use_by__1___2___3__Please_choose_a_different_number_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The term &apos;{0}&apos; starts &apos;{1}&apos;.
        /// </summary>
        public static string The_term__0__starts__1__ {
            get {
                return ResourceManager.GetString("The_term__0__starts__1__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The time selected is less than a minute..
        /// </summary>
        public static string The_time_selected_is_less_than_a_minute {
            get {
                return ResourceManager.GetString("The_time_selected_is_less_than_a_minute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The user name or password is incorrect.
        /// </summary>
        public static string The_user_name_or_password_is_incorrect_ {
            get {
                return ResourceManager.GetString("The_user_name_or_password_is_incorrect_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is already an unprocessed bank transfer for payment &apos;{0}&apos; to &apos;{1}&apos;..
        /// </summary>
        public static string There_is_already_an_unprocessed_bank_transfer_for_payment__0__to__1__ {
            get {
                return ResourceManager.GetString("There_is_already_an_unprocessed_bank_transfer_for_payment__0__to__1__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is no activity available. Please create one first..
        /// </summary>
        public static string There_is_no_activity_available__Please_create_one_first_ {
            get {
                return ResourceManager.GetString("There_is_no_activity_available__Please_create_one_first_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is no evaluation activity available. Please create one first..
        /// </summary>
        public static string There_is_no_evaluation_activity_available__Please_create_one_first_ {
            get {
                return ResourceManager.GetString("There_is_no_evaluation_activity_available__Please_create_one_first_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is no grade to send. Please take grades first and then send SMS to students / parents.
        /// </summary>
        public static string There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_ {
            get {
                return ResourceManager.GetString("There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is no ongoing campaign for &apos;{0}&apos; - &apos;{1}&apos;..
        /// </summary>
        public static string There_is_no_ongoing_campaign_for__0___1_ {
            get {
                return ResourceManager.GetString("There_is_no_ongoing_campaign_for__0___1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There isn&apos;t any &apos;{0}&apos; term that is started.
        /// </summary>
        public static string There_isn_t_any__0__term_that_is_started_ {
            get {
                return ResourceManager.GetString("There_isn_t_any__0__term_that_is_started_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thermophysical.
        /// </summary>
        public static string Thermophysical {
            get {
                return ResourceManager.GetString("Thermophysical", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This &apos;{0}&apos; has no grade to send. Please take grades first and then send SMS to &apos;{1}&apos; / parents.
        /// </summary>
        public static string This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_ {
            get {
                return ResourceManager.GetString("This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This &apos;{0}&apos; will be approved and the payments will be transferred to &apos;{1}&apos; bank account &apos;{2}&apos;.
        ///
        ///Are you sure you want to approve this &apos;{3}&apos; ?.
        /// </summary>
        public static string This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__ {
            get {
                return ResourceManager.GetString("This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This account can not be activated, because it belong to many schools..
        /// </summary>
        public static string This_account_can_not_be_activated__because_it_belong_to_many_schools_ {
            get {
                return ResourceManager.GetString("This_account_can_not_be_activated__because_it_belong_to_many_schools_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This and all the following events will be deleted..
        /// </summary>
        public static string This_and_all_the_following_events_will_be_deleted_ {
            get {
                return ResourceManager.GetString("This_and_all_the_following_events_will_be_deleted_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This certificate attests that &apos;{0}&apos; has obtained the necessary grades to validate the subjects taught and has fulfilled all the other obligations required by our establishment.
        /// </summary>
        public static string This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_ {
            get {
                return ResourceManager.GetString("This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This certification is issued upon the request of the above-mention for whatever “legal purpose” it may serve him best.
        /// </summary>
        public static string This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_ {
            get {
                return ResourceManager.GetString("This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This discipline is not affected to any group.
        /// </summary>
        public static string This_discipline_is_not_affected_to_any_group {
            get {
                return ResourceManager.GetString("This_discipline_is_not_affected_to_any_group", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This document is empty.
        /// </summary>
        public static string This_document_is_empty {
            get {
                return ResourceManager.GetString("This_document_is_empty", resourceCulture);
            }
        }
    }
}
