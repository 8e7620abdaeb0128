/*
 * Each localized text is exposed as a static read-only property of the partial class Lang. Its
 * getter passes one fixed key and the resourceCulture field to ResourceManager.GetString. Nothing
 * is cached or formatted at this level: every read does a new lookup, so a change to
 * resourceCulture shows on the next read. Any argument substitution is left to the caller. Each
 * property name and its lookup key are separate strings. Many keys keep spaces, punctuation or
 * trailing blanks that the identifier turns into underscores, so the resource entries must match
 * the key literal exactly. The properties share only ResourceManager and resourceCulture and can
 * be read in any order.
 */
namespace galneTra.Platform.Geo.Standard {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Lang {

        /// <summary>
        ///   Returns the string value of Positions_and_remuneration.
        /// </summary>
        public static string Positions_and_remuneration {
            get {
                // The lookup uses the spaced key, not the property name. Renaming this property
                // therefore leaves existing translations reachable, while editing the key literal
                // needs a matching resource entry.
                return ResourceManager.GetString("Positions and remuneration", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Practical_course.
        /// </summary>
        public static string Practical_course {
            get {
                // Key and identifier are the same characters, but they stay independent: changing
                // only the key literal makes the lookup miss its entry.
                return ResourceManager.GetString("Practical_course", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Practical_Drawing.
        /// </summary>
        public static string Practical_Drawing {
            get {
                // The mixed capitalisation is part of the key, so the resource entry must be
                // spelled with the same letters in the same case.
                return ResourceManager.GetString("Practical_Drawing", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Practical_Informatic.
        /// </summary>
        public static string Practical_Informatic {
            get {
                // The key is kept exactly as written. Re-spelling it here without renaming the
                // resource entry would break the lookup.
                return ResourceManager.GetString("Practical_Informatic", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Practical_Work.
        /// </summary>
        public static string Practical_Work {
            get {
                // No value is stored between calls, so each read goes back to ResourceManager with
                // the culture held at that moment.
                return ResourceManager.GetString("Practical_Work", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Preference.
        /// </summary>
        public static string Preference {
            get {
                // A single-word key, so the property and the entry share one plain name. The text
                // returned is the active culture's entry.
                return ResourceManager.GetString("Preference", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Prescribed_Time.
        /// </summary>
        public static string Prescribed_Time {
            get {
                // The space in the key became an underscore in the identifier. Resource files must
                // list this text under the spaced form.
                return ResourceManager.GetString("Prescribed Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Preview_group_not_found.
        /// </summary>
        public static string Preview_group_not_found {
            get {
                // The getter only fetches the text; showing it or raising anything with it is left
                // to whoever reads the property.
                return ResourceManager.GetString("Preview_group_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Previous_Module.
        /// </summary>
        public static string Previous_Module {
            get {
                // The identifier replaced the key's space with an underscore. Keep the spaced form
                // in every culture's resource file.
                return ResourceManager.GetString("Previous Module", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Primary.
        /// </summary>
        public static string Primary {
            get {
                // A one-word key read afresh on each access, so repeated reads can differ once
                // resourceCulture is changed.
                return ResourceManager.GetString("Primary", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Primary_School.
        /// </summary>
        public static string Primary_School {
            get {
                // This key is distinct from "Primary" above; the two entries are looked up and
                // translated separately.
                return ResourceManager.GetString("Primary_School", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Principal_Account.
        /// </summary>
        public static string Principal_Account {
            get {
                // Key matches the identifier exactly. Both must stay paired with the resource
                // entry name for the lookup to succeed.
                return ResourceManager.GetString("Principal_Account", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print.
        /// </summary>
        public static string Print {
            get {
                // The short key "Print" is also the first word of several spaced keys below, but
                // every lookup is an exact match on the whole key.
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_financial_reports.
        /// </summary>
        public static string Print_financial_reports {
            get {
                // The spaced, lower-case key must appear verbatim in the resources; the
                // identifier's underscores play no part in the lookup.
                return ResourceManager.GetString("Print financial reports", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_ID_Card.
        /// </summary>
        public static string Print_ID_Card {
            get {
                // Each space in this key maps to one underscore in the identifier, giving
                // Print_ID_Card from "Print ID Card".
                return ResourceManager.GetString("Print ID Card", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_payment_receipt.
        /// </summary>
        public static string Print_payment_receipt {
            get {
                // The lookup needs the spaced wording exactly, with lower-case letters after the
                // first word.
                return ResourceManager.GetString("Print payment receipt", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_Report_Card.
        /// </summary>
        public static string Print_Report_Card {
            get {
                // Unlike the underscore key "Report_Card" further down, this key is spaced and
                // capitalised, so it is a separate entry.
                return ResourceManager.GetString("Print Report Card", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_student_account_statement.
        /// </summary>
        public static string Print_student_account_statement {
            get {
                // A four-space key; a single extra or missing blank in the resource name would
                // stop this lookup from finding it.
                return ResourceManager.GetString("Print student account statement", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_Students_IDs.
        /// </summary>
        public static string Print_Students_IDs {
            get {
                // The key reads "Students IDs" with spaces, and the identifier mirrors it only by
                // swapping spaces for underscores.
                return ResourceManager.GetString("Print Students IDs", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_students_in_arrears.
        /// </summary>
        public static string Print_students_in_arrears {
            get {
                // The spaced key is passed unchanged along with resourceCulture; nothing in the
                // getter trims or normalises it.
                return ResourceManager.GetString("Print students in arrears", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_the_document.
        /// </summary>
        public static string Print_the_document {
            get {
                // The whole phrase, spaces included, is the key, so translations live under this
                // exact sentence.
                return ResourceManager.GetString("Print the document", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_this_list.
        /// </summary>
        public static string Print_this_list {
            get {
                // The spaced key has its own entry, independent of "Print the document" just
                // above.
                return ResourceManager.GetString("Print this list", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Print_Weekly_Timetable.
        /// </summary>
        public static string Print_Weekly_Timetable {
            get {
                // Capitalised words with spaces form the key; the identifier only differs by using
                // underscores.
                return ResourceManager.GetString("Print Weekly Timetable", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Printing__0__report_cards____.
        /// </summary>
        public static string Printing__0__report_cards____ {
            get {
                // The __0__ marker is part of the key. The getter passes no arguments, so any
                // number put into the text must be supplied by the caller after reading it.
                return ResourceManager.GetString("Printing__0__report_cards____", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Printing_students_cards___.
        /// </summary>
        public static string Printing_students_cards___ {
            get {
                // The three trailing underscores belong to the key itself, so the entry name must
                // end with exactly three.
                return ResourceManager.GetString("Printing_students_cards___", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Privacy_policy.
        /// </summary>
        public static string Privacy_policy {
            get {
                // The underscore key equals the identifier. Its entry is separate from
                // PrivacyPolicyText below, though the names are close.
                return ResourceManager.GetString("Privacy_policy", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of PrivacyPolicyText.
        /// </summary>
        public static string PrivacyPolicyText {
            get {
                // This camel-case key is looked up like any other. Long texts are fetched whole in
                // one call with no paging or splitting.
                return ResourceManager.GetString("PrivacyPolicyText", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Private_School.
        /// </summary>
        public static string Private_School {
            get {
                // Key and property name coincide; each read goes to ResourceManager, with no local
                // copy kept.
                return ResourceManager.GetString("Private_School", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Privilege.
        /// </summary>
        public static string Privilege {
            get {
                // Its key is separate from PrivilegeDescription below; the two texts are fetched
                // and translated independently.
                return ResourceManager.GetString("Privilege", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of PrivilegeDescription.
        /// </summary>
        public static string PrivilegeDescription {
            get {
                // Camel-case key with no separators; the resource entry must use the same joined
                // spelling.
                return ResourceManager.GetString("PrivilegeDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Processed.
        /// </summary>
        public static string Processed {
            get {
                // A past-tense status word kept under its own key, distinct from the "Processing"
                // entry that follows.
                return ResourceManager.GetString("Processed", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Processing.
        /// </summary>
        public static string Processing {
            get {
                // Like every getter here, this reads resourceCulture at call time, so it follows
                // whatever culture is set then.
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Professional_aptitude_certificate.
        /// </summary>
        public static string Professional_aptitude_certificate {
            get {
                // The long underscore key matches the identifier character for character and must
                // match the entry name the same way.
                return ResourceManager.GetString("Professional_aptitude_certificate", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Professional_License.
        /// </summary>
        public static string Professional_License {
            get {
                // Capital L in the key is part of it; the entry must carry the same case.
                return ResourceManager.GetString("Professional_License", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Professor.
        /// </summary>
        public static string Professor {
            get {
                // Plain one-word key. Nothing here depends on other properties having been read
                // first.
                return ResourceManager.GetString("Professor", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Provider_not_found.
        /// </summary>
        public static string Provider_not_found {
            get {
                // The getter returns the text only; deciding when a provider is missing is left to
                // the caller.
                return ResourceManager.GetString("Provider_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Public.
        /// </summary>
        public static string Public {
            get {
                // This key is a separate entry from the punctuated "Public (INTERNET)" key and
                // from Public_School.
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Public__INTERNET_________.
        /// </summary>
        public static string Public__INTERNET_________ {
            get {
                // Every non-identifier character became an underscore. The ")", six spaces, ":"
                // and final space give the nine trailing underscores in Public__INTERNET_________,
                // and all of them must stay in the key for the entry to match.
                return ResourceManager.GetString("Public (INTERNET)      : ", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Public_IP_is_copied_to_the_clipboard.
        /// </summary>
        public static string Public_IP_is_copied_to_the_clipboard {
            get {
                // The long underscore key is the same text as the identifier; any copying to the
                // clipboard happens outside this getter.
                return ResourceManager.GetString("Public_IP_is_copied_to_the_clipboard", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Public_School.
        /// </summary>
        public static string Public_School {
            get {
                // Distinct from "Public" and "Private_School"; each has its own entry and
                // translation.
                return ResourceManager.GetString("Public_School", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Qualification.
        /// </summary>
        public static string Qualification {
            get {
                // Single-word key fetched on demand through ResourceManager with the current
                // resourceCulture.
                return ResourceManager.GetString("Qualification", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Quarter.
        /// </summary>
        public static string Quarter {
            get {
                // The key "Quarter" is separate from "Quarterly" and the other quarter keys,
                // though they share a prefix.
                return ResourceManager.GetString("Quarter", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Quarterly.
        /// </summary>
        public static string Quarterly {
            get {
                // Exact-match lookup on the whole key, so "Quarterly" never matches the
                // "Quarterly_fees_" entry.
                return ResourceManager.GetString("Quarterly", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Quarterly_fees_.
        /// </summary>
        public static string Quarterly_fees_ {
            get {
                // The trailing underscore is part of the key and must also end the resource
                // entry's name.
                return ResourceManager.GetString("Quarterly_fees_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Quarterly_Plan.
        /// </summary>
        public static string Quarterly_Plan {
            get {
                // The underscore key equals the identifier; renaming one without the other breaks
                // the pairing with the resource file.
                return ResourceManager.GetString("Quarterly_Plan", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Queued.
        /// </summary>
        public static string Queued {
            get {
                // Past-tense status key kept apart from "Queuing"; they are two lookups and two
                // entries.
                return ResourceManager.GetString("Queued", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Queuing.
        /// </summary>
        public static string Queuing {
            get {
                // Read fresh each time, like every other getter in this class. Nothing is memoised
                // between calls.
                return ResourceManager.GetString("Queuing", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Random_Address.
        /// </summary>
        public static string Random_Address {
            get {
                // Key and identifier coincide. The getter has no randomness of its own and returns
                // only the looked-up text.
                return ResourceManager.GetString("Random_Address", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Rank.
        /// </summary>
        public static string Rank {
            get {
                // One-word key passed straight to GetString along with the resourceCulture field.
                return ResourceManager.GetString("Rank", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Rate_Late.
        /// </summary>
        public static string Rate_Late {
            get {
                // A spaced key, so the identifier's underscore has no effect on which entry is
                // found.
                return ResourceManager.GetString("Rate Late", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Re_enter_password.
        /// </summary>
        public static string Re_enter_password {
            get {
                // The hyphen in "Re-enter" became an underscore in the identifier. The entry must
                // keep the hyphen.
                return ResourceManager.GetString("Re-enter password", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Re_Housing.
        /// </summary>
        public static string Re_Housing {
            get {
                // Its key mixes case and an underscore exactly as the identifier does, and the
                // entry must match that spelling.
                return ResourceManager.GetString("Re_Housing", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of ReactiveModel_There_is_no_connection_to_the_server.
        /// </summary>
        public static string ReactiveModel_There_is_no_connection_to_the_server {
            get {
                // The key begins with a prefix that is kept verbatim. It has to appear in full in
                // the resource entry name.
                return ResourceManager.GetString("ReactiveModel_There_is_no_connection_to_the_server", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of ReactiveModel_You_are_not_authorized_to_access_this_resource.
        /// </summary>
        public static string ReactiveModel_You_are_not_authorized_to_access_this_resource {
            get {
                // Another key with the same prefix; each of these long keys is an independent
                // lookup with its own entry.
                return ResourceManager.GetString("ReactiveModel_You_are_not_authorized_to_access_this_resource", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Read.
        /// </summary>
        public static string Read {
            get {
                // A short one-word key; its getter is as cheap as the others, a single GetString
                // call per read.
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Receive_payments.
        /// </summary>
        public static string Receive_payments {
            get {
                // Spaced key, separate from the underscore key "Receive_school_fees" that follows.
                return ResourceManager.GetString("Receive payments", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Receive_school_fees.
        /// </summary>
        public static string Receive_school_fees {
            get {
                // Underscore key equal to the identifier, unlike the spaced "Receive payments"
                // just above.
                return ResourceManager.GetString("Receive_school_fees", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of REFERENCE_.
        /// </summary>
        public static string REFERENCE_ {
            get {
                // Upper-case key with a trailing underscore. Both the case and the underscore
                // belong to the key.
                return ResourceManager.GetString("REFERENCE_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Reference_Number.
        /// </summary>
        public static string Reference_Number {
            get {
                // This spaced key differs from "REFERENCE_" in case and punctuation and so names a
                // different entry.
                return ResourceManager.GetString("Reference Number", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Refresh__0__are_not_affected_to_any_department.
        /// </summary>
        public static string Refresh__0__are_not_affected_to_any_department {
            get {
                // The __0__ marker is kept as literal characters of the key. No value is
                // substituted in this getter.
                return ResourceManager.GetString("Refresh__0__are_not_affected_to_any_department", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Refresh__0__enrolled_to__1_.
        /// </summary>
        public static string Refresh__0__enrolled_to__1_ {
            get {
                // The key holds two markers, __0__ and __1__, as plain text. Filling in both
                // values is up to the caller after the lookup.
                return ResourceManager.GetString("Refresh__0__enrolled_to__1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Refresh__0__have__1_.
        /// </summary>
        public static string Refresh__0__have__1_ {
            get {
                // Like the two keys above, it comes back unformatted, so the caller supplies
                // whatever the markers stand for.
                return ResourceManager.GetString("Refresh__0__have__1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Register_courses__classes.
        /// </summary>
        public static string Register_courses__classes {
            get {
                // The comma and the following space became two underscores in
                // Register_courses__classes. The key itself keeps ", ".
                return ResourceManager.GetString("Register courses, classes", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Register_new_staff.
        /// </summary>
        public static string Register_new_staff {
            get {
                // The spaced key is passed as is; the identifier's underscores are only for the C#
                // name.
                return ResourceManager.GetString("Register new staff", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Register_new_students_.
        /// </summary>
        public static string Register_new_students_ {
            get {
                // The key ends with a space, which the identifier shows as its trailing
                // underscore. The resource entry must keep that final blank to be found.
                return ResourceManager.GetString("Register new students ", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Register_staffs_and_teachers.
        /// </summary>
        public static string Register_staffs_and_teachers {
            get {
                // Spaced key, kept separate from the "Register new staff" entry above.
                return ResourceManager.GetString("Register staffs and teachers", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Register_students.
        /// </summary>
        public static string Register_students {
            get {
                // Underscore key equal to the identifier, and unlike "Register new students " it
                // has no trailing space.
                return ResourceManager.GetString("Register_students", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Registration_fees.
        /// </summary>
        public static string Registration_fees {
            get {
                // The key matches the identifier exactly, and its entry is separate from
                // "Registration number" below.
                return ResourceManager.GetString("Registration_fees", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Registration_number.
        /// </summary>
        public static string Registration_number {
            get {
                // The space in the key is what the identifier shows as an underscore; the lookup
                // uses the spaced form.
                return ResourceManager.GetString("Registration number", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Registrations.
        /// </summary>
        public static string Registrations {
            get {
                // Plural one-word key looked up fresh on every read.
                return ResourceManager.GetString("Registrations", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Rejected.
        /// </summary>
        public static string Rejected {
            get {
                // A status word under its own key; the getter attaches no meaning beyond returning
                // the text.
                return ResourceManager.GetString("Rejected", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Remained_Amount.
        /// </summary>
        public static string Remained_Amount {
            get {
                // Key spelled exactly as the identifier. A different spelling in the resource file
                // would not be matched.
                return ResourceManager.GetString("Remained_Amount", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Rent.
        /// </summary>
        public static string Rent {
            get {
                // Kept separate from "Rented" below; the keys differ, so the two translations are
                // independent.
                return ResourceManager.GetString("Rent", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Rented.
        /// </summary>
        public static string Rented {
            get {
                // Past-participle key with its own entry, fetched through the same resourceCulture
                // as every other property.
                return ResourceManager.GetString("Rented", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Friday.
        /// </summary>
        public static string Repeat_Every_Friday {
            get {
                // One of seven per-weekday keys. Each day has its own entry, and this getter
                // fetches only the one for its day.
                return ResourceManager.GetString("Repeat_Every_Friday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Monday.
        /// </summary>
        public static string Repeat_Every_Monday {
            get {
                // The weekday sits at the end of the underscore key. Each of the seven is a
                // separate lookup with no shared state.
                return ResourceManager.GetString("Repeat_Every_Monday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Saturday.
        /// </summary>
        public static string Repeat_Every_Saturday {
            get {
                // The weekday keys have no order among them here; any grouping or sorting is done
                // by the caller.
                return ResourceManager.GetString("Repeat_Every_Saturday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Sunday.
        /// </summary>
        public static string Repeat_Every_Sunday {
            get {
                // Same underscore pattern as the other weekdays; the full key must match the entry
                // exactly.
                return ResourceManager.GetString("Repeat_Every_Sunday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Thursday.
        /// </summary>
        public static string Repeat_Every_Thursday {
            get {
                // Each read runs its own GetString call; reading all seven weekday properties
                // means seven lookups.
                return ResourceManager.GetString("Repeat_Every_Thursday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Tuesday.
        /// </summary>
        public static string Repeat_Every_Tuesday {
            get {
                // The key differs from the Monday and Thursday keys only in its day name, yet it
                // names a separate entry.
                return ResourceManager.GetString("Repeat_Every_Tuesday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repeat_Every_Wednesday.
        /// </summary>
        public static string Repeat_Every_Wednesday {
            get {
                // The last of the seven weekday keys, looked up by the same exact-match rule as
                // the rest.
                return ResourceManager.GetString("Repeat_Every_Wednesday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Report_Card.
        /// </summary>
        public static string Report_Card {
            get {
                // Underscore key, distinct from the spaced "Print Report Card" entry.
                return ResourceManager.GetString("Report_Card", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Reports.
        /// </summary>
        public static string Reports {
            get {
                // Plural key with its own entry, fetched on demand with the current
                // resourceCulture.
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Repository_First__0__not_found.
        /// </summary>
        public static string Repository_First__0__not_found {
            get {
                // The __0__ marker is part of the key text; the getter substitutes nothing into
                // it.
                return ResourceManager.GetString("Repository_First__0__not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Request_a_new_galneTra__0__license.
        /// </summary>
        public static string Request_a_new_galneTra__0__license {
            get {
                // The key embeds a product word and a __0__ marker, both literal. Any value for
                // the marker is applied by the caller.
                return ResourceManager.GetString("Request_a_new_galneTra__0__license", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Request_sent_successfully_.
        /// </summary>
        public static string Request_sent_successfully_ {
            get {
                // The trailing underscore is part of the key, so the entry name must end the same
                // way.
                return ResourceManager.GetString("Request_sent_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Requested.
        /// </summary>
        public static string Requested {
            get {
                // Status key looked up on each read; the getter keeps no copy of the result.
                return ResourceManager.GetString("Requested", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Requirement.
        /// </summary>
        public static string Requirement {
            get {
                // A one-word key whose entry is separate from the longer "Requires billing plan
                // when enrolling" key below.
                return ResourceManager.GetString("Requirement", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Requires_billing_plan_when_enrolling.
        /// </summary>
        public static string Requires_billing_plan_when_enrolling {
            get {
                // A fully spaced sentence key; the resource file stores it under this exact
                // wording.
                return ResourceManager.GetString("Requires billing plan when enrolling", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Reset_your_password.
        /// </summary>
        public static string Reset_your_password {
            get {
                // Underscore key equal to the identifier, passed unchanged to GetString.
                return ResourceManager.GetString("Reset_your_password", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restart.
        /// </summary>
        public static string Restart {
            get {
                // Mixed-case "Restart" is a different key from upper-case "RESTART_NOW" and from
                // "Restarted" and "Restarting".
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of RESTART_NOW.
        /// </summary>
        public static string RESTART_NOW {
            get {
                // Upper-case key with an underscore. Its entry must use the same capitals to pair
                // with it.
                return ResourceManager.GetString("RESTART_NOW", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restart_to_apply_update.
        /// </summary>
        public static string Restart_to_apply_update {
            get {
                // A long underscore key with its own entry. The getter does nothing about updates;
                // it only returns the text.
                return ResourceManager.GetString("Restart_to_apply_update", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restarted.
        /// </summary>
        public static string Restarted {
            get {
                // Past-tense key, separate from "Restart" and "Restarting", each with its own
                // entry.
                return ResourceManager.GetString("Restarted", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restarting.
        /// </summary>
        public static string Restarting {
            get {
                // Progressive-form key, looked up afresh on every access.
                return ResourceManager.GetString("Restarting", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restate.
        /// </summary>
        public static string Restate {
            get {
                // The key is exactly as written and must match the resource entry character for
                // character.
                return ResourceManager.GetString("Restate", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restore.
        /// </summary>
        public static string Restore {
            get {
                // Short key kept apart from the two longer "Restore ..." spaced keys below.
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restore_database_from_this_backup.
        /// </summary>
        public static string Restore_database_from_this_backup {
            get {
                // Spaced sentence key. The underscores in the identifier are not used for the
                // lookup.
                return ResourceManager.GetString("Restore database from this backup", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Restore_my_license.
        /// </summary>
        public static string Restore_my_license {
            get {
                // Spaced key whose entry is separate from "Restore database from this backup".
                return ResourceManager.GetString("Restore my license", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of RESULT_FOR__0_.
        /// </summary>
        public static string RESULT_FOR__0_ {
            get {
                // Upper-case key with a __0__ marker kept literally. The returned text is
                // unformatted, so the caller fills in the value.
                return ResourceManager.GetString("RESULT_FOR__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Resuming.
        /// </summary>
        public static string Resuming {
            get {
                // Progressive status key with its own entry, read through the same resourceCulture
                // as the rest.
                return ResourceManager.GetString("Resuming", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Retried.
        /// </summary>
        public static string Retried {
            get {
                // Paired in wording with "Retrying" but looked up under a different key.
                return ResourceManager.GetString("Retried", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Retrying.
        /// </summary>
        public static string Retrying {
            get {
                // Each read is a separate lookup; nothing ties it to the "Retried" property above.
                return ResourceManager.GetString("Retrying", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Revision.
        /// </summary>
        public static string Revision {
            get {
                // One-word key passed unchanged to GetString.
                return ResourceManager.GetString("Revision", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of RichText.
        /// </summary>
        public static string RichText {
            get {
                // Camel-case key with no separator; the entry must be joined the same way.
                return ResourceManager.GetString("RichText", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Role.
        /// </summary>
        public static string Role {
            get {
                // Single-word key. The getter returns the looked-up text and nothing else.
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room.
        /// </summary>
        public static string Room {
            get {
                // Plain key, separate from the several "Room..." keys below, which have
                // underscores or spaces.
                return ResourceManager.GetString("Room", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room___Board.
        /// </summary>
        public static string Room___Board {
            get {
                // The three underscores belong to the key itself, so the entry name must have
                // exactly three.
                return ResourceManager.GetString("Room___Board", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room__0_.
        /// </summary>
        public static string Room__0_ {
            get {
                // The __0__ marker is literal text in the key. Any room value is inserted by the
                // caller, not here.
                return ResourceManager.GetString("Room__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room_is_busy.
        /// </summary>
        public static string Room_is_busy {
            get {
                // Underscore key equal to the identifier; the getter does not check any room
                // state.
                return ResourceManager.GetString("Room_is_busy", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room_name_can_not_be_empty.
        /// </summary>
        public static string Room_name_can_not_be_empty {
            get {
                // The key is spelled "can_not" and must stay that way to keep matching its entry.
                return ResourceManager.GetString("Room_name_can_not_be_empty", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room_needed.
        /// </summary>
        public static string Room_needed {
            get {
                // A spaced key, unlike the underscore "Room_..." keys around it, so its entry is
                // named with a space.
                return ResourceManager.GetString("Room needed", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room_not_found.
        /// </summary>
        public static string Room_not_found {
            get {
                // Underscore key with its own entry, fetched fresh on every read.
                return ResourceManager.GetString("Room_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Room_with_same_name_exist_.
        /// </summary>
        public static string Room_with_same_name_exist_ {
            get {
                // Trailing underscore included. The entry must end with it for this lookup to
                // succeed.
                return ResourceManager.GetString("Room_with_same_name_exist_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Run.
        /// </summary>
        public static string Run {
            get {
                // Short key separate from "Running" and the long "Run into issues" key.
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Run_into_issues___contact_us_we_give_free_support_to_all_galneTra_users__.
        /// </summary>
        public static string Run_into_issues___contact_us_we_give_free_support_to_all_galneTra_users__ {
            get {
                // The key keeps " ? " and " !" with their spaces. In the identifier " ? " became
                // three underscores and " !" two, so every blank and mark must stay for the entry
                // to match.
                return ResourceManager.GetString("Run into issues ? contact us we give free support to all galneTra users !", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Running.
        /// </summary>
        public static string Running {
            get {
                // Progressive-form key read independently of "Run"; no shared state links them.
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Salaries.
        /// </summary>
        public static string Salaries {
            get {
                // Plural key with its own entry, distinct from "Salary" and the other salary keys.
                return ResourceManager.GetString("Salaries", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Salary.
        /// </summary>
        public static string Salary {
            get {
                // Exact one-word key; "Salary" does not match longer keys such as "Salary_Space".
                return ResourceManager.GetString("Salary", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Salary_Recurrence.
        /// </summary>
        public static string Salary_Recurrence {
            get {
                // Spaced key, so the entry is named with a space rather than the identifier's
                // underscore.
                return ResourceManager.GetString("Salary Recurrence", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Salary_Space.
        /// </summary>
        public static string Salary_Space {
            get {
                // The underscore key equals the identifier and is an entry of its own, separate
                // from "Salary".
                return ResourceManager.GetString("Salary_Space", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sat.
        /// </summary>
        public static string Sat {
            get {
                // A short form kept under its own key, separate from the full "Saturday" entry.
                return ResourceManager.GetString("Sat", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Satisfactory.
        /// </summary>
        public static string Satisfactory {
            get {
                // One-word key looked up fresh through resourceCulture on each read.
                return ResourceManager.GetString("Satisfactory", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saturday.
        /// </summary>
        public static string Saturday {
            get {
                // Full weekday key, distinct from "Sat" and from "Repeat_Every_Saturday".
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SAVE.
        /// </summary>
        public static string SAVE {
            get {
                // The upper-case key is its own entry, separate from "Saved" and
                // "Saved_successfully_".
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SaveAs__0__files_____1______2__All_files__________.
        /// </summary>
        public static string SaveAs__0__files_____1______2__All_files__________ {
            get {
                // A long key with __0__, __1__ and __2__ markers and many underscores, all
                // literal. The getter returns the text unformatted, so all three values come from
                // the caller.
                return ResourceManager.GetString("SaveAs__0__files_____1______2__All_files__________", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saved.
        /// </summary>
        public static string Saved {
            get {
                // Past-tense key with its own entry, independent of "SAVE".
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saved_successfully_.
        /// </summary>
        public static string Saved_successfully_ {
            get {
                // The trailing underscore is part of the key and must end the resource entry's
                // name too.
                return ResourceManager.GetString("Saved_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saving___.
        /// </summary>
        public static string Saving___ {
            get {
                // The three trailing underscores are part of the key, so the entry must end with
                // exactly three.
                return ResourceManager.GetString("Saving___", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saving_attendance_tickets____.
        /// </summary>
        public static string Saving_attendance_tickets____ {
            get {
                // Four trailing underscores belong to this key, one more than "Saving___" above.
                return ResourceManager.GetString("Saving_attendance_tickets____", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Saving_marks____.
        /// </summary>
        public static string Saving_marks____ {
            get {
                // Same four-underscore ending as the attendance key; each keeps its exact count to
                // match its entry.
                return ResourceManager.GetString("Saving_marks____", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule.
        /// </summary>
        public static string Schedule {
            get {
                // One-word key, separate from "Schedules", "Scheduled" and the longer schedule
                // keys.
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_course_billings.
        /// </summary>
        public static string Schedule_course_billings {
            get {
                // Spaced key; the lookup uses the spaces, not the identifier's underscores.
                return ResourceManager.GetString("Schedule course billings", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_deleted_successfully_.
        /// </summary>
        public static string Schedule_deleted_successfully_ {
            get {
                // Underscore key with a trailing underscore, matched exactly against the entry
                // name.
                return ResourceManager.GetString("Schedule_deleted_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_Generation.
        /// </summary>
        public static string Schedule_Generation {
            get {
                // The key matches the identifier, including the capital G.
                return ResourceManager.GetString("Schedule_Generation", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_Load.
        /// </summary>
        public static string Schedule_Load {
            get {
                // Spaced key whose entry is named "Schedule Load" with a blank between the words.
                return ResourceManager.GetString("Schedule Load", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_new_courses.
        /// </summary>
        public static string Schedule_new_courses {
            get {
                // Spaced sentence key, distinct from "Schedule course billings" above.
                return ResourceManager.GetString("Schedule new courses", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_plan_has_been_saved_successfully_.
        /// </summary>
        public static string Schedule_plan_has_been_saved_successfully_ {
            get {
                // A long underscore key ending in an underscore. Every character must match the
                // entry.
                return ResourceManager.GetString("Schedule_plan_has_been_saved_successfully_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedule_planning.
        /// </summary>
        public static string Schedule_planning {
            get {
                // The lower-case "planning" makes this key differ from "Schedules Planning" below,
                // so the two are separate entries.
                return ResourceManager.GetString("Schedule planning", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Scheduled.
        /// </summary>
        public static string Scheduled {
            get {
                // Past-tense key read independently of "Schedule".
                return ResourceManager.GetString("Scheduled", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedules.
        /// </summary>
        public static string Schedules {
            get {
                // Plural key, distinct from "Schedules__0_____1_", which has markers.
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedules__0_____1_.
        /// </summary>
        public static string Schedules__0_____1_ {
            get {
                // Markers __0__ and __1__ with underscores between them are literal characters of
                // this key. Both values are supplied by the caller after the lookup.
                return ResourceManager.GetString("Schedules__0_____1_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schedules_Planning.
        /// </summary>
        public static string Schedules_Planning {
            get {
                // Spaced and capitalised, unlike "Schedule planning", so it names its own entry.
                return ResourceManager.GetString("Schedules Planning", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SchedulesView_Assigned_Successful.
        /// </summary>
        public static string SchedulesView_Assigned_Successful {
            get {
                // The key starts with a view-name prefix kept verbatim. It is passed to GetString
                // unchanged.
                return ResourceManager.GetString("SchedulesView_Assigned_Successful", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__.
        /// </summary>
        public static string SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__ {
            get {
                // A long key with the same prefix and two trailing underscores. The entry name
                // must contain all of it exactly.
                return ResourceManager.GetString("SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Scholar.
        /// </summary>
        public static string Scholar {
            get {
                // One-word key looked up fresh on every read.
                return ResourceManager.GetString("Scholar", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Scholarships.
        /// </summary>
        public static string Scholarships {
            get {
                // Plural key with its own entry, separate from "Scholar".
                return ResourceManager.GetString("Scholarships", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School.
        /// </summary>
        public static string School {
            get {
                // Base key, distinct from the many "School..." keys that follow; matching is on
                // the whole key only.
                return ResourceManager.GetString("School", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School__track_and_group_not_found_.
        /// </summary>
        public static string School__track_and_group_not_found_ {
            get {
                // The double underscore after "School" is part of the key, as is the trailing
                // underscore.
                return ResourceManager.GetString("School__track_and_group_not_found_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_Fee.
        /// </summary>
        public static string School_Fee {
            get {
                // Singular underscore key, separate from "School_Fees" and the camel-case
                // "SchoolFee" below.
                return ResourceManager.GetString("School_Fee", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_Fees.
        /// </summary>
        public static string School_Fees {
            get {
                // Plural key, a different entry from "School_Fee".
                return ResourceManager.GetString("School_Fees", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_fees_report.
        /// </summary>
        public static string School_fees_report {
            get {
                // Lower-case "fees_report" in the key must match the entry exactly.
                return ResourceManager.GetString("School_fees_report", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_Name.
        /// </summary>
        public static string School_Name {
            get {
                // The key matches the identifier; its entry is separate from
                // "School_name_can_not_be_empty".
                return ResourceManager.GetString("School_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_name_can_not_be_empty.
        /// </summary>
        public static string School_name_can_not_be_empty {
            get {
                // The lower-case "name" and the "can_not" spelling are both part of the key.
                return ResourceManager.GetString("School_name_can_not_be_empty", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of School_Type.
        /// </summary>
        public static string School_Type {
            get {
                // Spaced key, unlike the underscore "School_..." keys, so its entry is named with
                // a space.
                return ResourceManager.GetString("School Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SchoolFee.
        /// </summary>
        public static string SchoolFee {
            get {
                // Joined camel-case key, separate from "School_Fee" even though the words are the
                // same.
                return ResourceManager.GetString("SchoolFee", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Schools.
        /// </summary>
        public static string Schools {
            get {
                // Plural key read through the same resourceCulture as every other property.
                return ResourceManager.GetString("Schools", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SchoolsService__32_850_888_222.
        /// </summary>
        public static string SchoolsService__32_850_888_222 {
            get {
                // The digits and underscores form an opaque key that is passed as is. The resource
                // entry name must repeat it exactly.
                return ResourceManager.GetString("SchoolsService__32_850_888_222", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SchoolsService_Galileo_Galileo_edu.
        /// </summary>
        public static string SchoolsService_Galileo_Galileo_edu {
            get {
                // The key carries a service prefix and repeated words, all literal; it is matched
                // as one exact string.
                return ResourceManager.GetString("SchoolsService_Galileo_Galileo_edu", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Score.
        /// </summary>
        public static string Score {
            get {
                // One-word key, separate from the spaced "Score exams" entry.
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Score_exams.
        /// </summary>
        public static string Score_exams {
            get {
                // Spaced key; the identifier's underscore is not used in the lookup.
                return ResourceManager.GetString("Score exams", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Search.
        /// </summary>
        public static string Search {
            get {
                // Plain key, kept apart from "Search a person" and "Search by :".
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Search_a_person.
        /// </summary>
        public static string Search_a_person {
            get {
                // Spaced sentence key with its own entry.
                return ResourceManager.GetString("Search a person", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Search_by__.
        /// </summary>
        public static string Search_by__ {
            get {
                // The space and colon became the two trailing underscores of Search_by__. The key
                // keeps " :" exactly.
                return ResourceManager.GetString("Search by :", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Seat.
        /// </summary>
        public static string Seat {
            get {
                // One-word key looked up on demand.
                return ResourceManager.GetString("Seat", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Second.
        /// </summary>
        public static string Second {
            get {
                // Separate from "Secondly" and "Secondary_School"; only the whole key is matched.
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Secondary_School.
        /// </summary>
        public static string Secondary_School {
            get {
                // The underscore key equals the identifier, and the entry is distinct from
                // "Second".
                return ResourceManager.GetString("Secondary_School", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Secondly.
        /// </summary>
        public static string Secondly {
            get {
                // Adverb-form key with its own entry, read independently of "Second".
                return ResourceManager.GetString("Secondly", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Secretary.
        /// </summary>
        public static string Secretary {
            get {
                // Plain key, distinct from the "Secretary_Space" entry.
                return ResourceManager.GetString("Secretary", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Secretary_Space.
        /// </summary>
        public static string Secretary_Space {
            get {
                // Underscore key matching the identifier, kept apart from "Secretary".
                return ResourceManager.GetString("Secretary_Space", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Section.
        /// </summary>
        public static string Section {
            get {
                // Base key, separate from "Section_" and "Section__0_", which differ only in
                // trailing characters.
                return ResourceManager.GetString("Section", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Section_.
        /// </summary>
        public static string Section_ {
            get {
                // The single trailing underscore makes this key different from "Section"; the
                // entry must end with it.
                return ResourceManager.GetString("Section_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Section__0_.
        /// </summary>
        public static string Section__0_ {
            get {
                // The __0__ marker is literal. The section value is inserted by the caller, not by
                // this getter.
                return ResourceManager.GetString("Section__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SectionsService_Section_with_same_name_exist_.
        /// </summary>
        public static string SectionsService_Section_with_same_name_exist_ {
            get {
                // A key with a service prefix, separate from the similar
                // "Room_with_same_name_exist_" key.
                return ResourceManager.GetString("SectionsService_Section_with_same_name_exist_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select.
        /// </summary>
        public static string Select {
            get {
                // Short key, distinct from the many "Select ..." keys that follow.
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_backup_file.
        /// </summary>
        public static string Select_a_backup_file {
            get {
                // Spaced key whose entry uses blanks between the words.
                return ResourceManager.GetString("Select a backup file", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_campaign.
        /// </summary>
        public static string Select_a_campaign {
            get {
                // Underscore key equal to the identifier.
                return ResourceManager.GetString("Select_a_campaign", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_A_Discipline.
        /// </summary>
        public static string Select_A_Discipline {
            get {
                // Spaced and capitalised "A" and "Discipline" are both part of the key.
                return ResourceManager.GetString("Select A Discipline", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_license_file.
        /// </summary>
        public static string Select_a_license_file {
            get {
                // The underscore key matches the identifier; it does not share an entry with
                // "Select a backup file".
                return ResourceManager.GetString("Select_a_license_file", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_A_Period.
        /// </summary>
        public static string Select_A_Period {
            get {
                // The capital "A" and "Period" in the key must match the entry's case.
                return ResourceManager.GetString("Select_A_Period", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_Printer.
        /// </summary>
        public static string Select_a_Printer {
            get {
                // Spaced key with a capital "Printer"; the lookup uses this exact form.
                return ResourceManager.GetString("Select a Printer", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_student.
        /// </summary>
        public static string Select_a_student {
            get {
                // Underscore key with its own entry, looked up fresh each read.
                return ResourceManager.GetString("Select_a_student", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_teacher.
        /// </summary>
        public static string Select_a_teacher {
            get {
                // Same pattern as "Select_a_student", with its own key and entry.
                return ResourceManager.GetString("Select_a_teacher", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_term.
        /// </summary>
        public static string Select_a_term {
            get {
                // Underscore key matched exactly against the resource entry name.
                return ResourceManager.GetString("Select_a_term", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_time_range_and_download_a_report.
        /// </summary>
        public static string Select_a_time_range_and_download_a_report {
            get {
                // Spaced sentence key; every blank between the words is part of it.
                return ResourceManager.GetString("Select a time range and download a report", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_a_track.
        /// </summary>
        public static string Select_a_track {
            get {
                // Underscore key equal to the identifier.
                return ResourceManager.GetString("Select_a_track", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_activities_in_this_room.
        /// </summary>
        public static string Select_activities_in_this_room {
            get {
                // Spaced key, so the entry is named with spaces rather than underscores.
                return ResourceManager.GetString("Select activities in this room", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_All___Deselect_All.
        /// </summary>
        public static string Select_All___Deselect_All {
            get {
                // The " / " between the two phrases became three underscores in the identifier.
                // The key keeps the slash and both spaces.
                return ResourceManager.GetString("Select All / Deselect All", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_and_buy_a_license_with_your_credit_card.
        /// </summary>
        public static string Select_and_buy_a_license_with_your_credit_card {
            get {
                // A long spaced sentence key; the getter only fetches the text and takes no part
                // in any purchase.
                return ResourceManager.GetString("Select and buy a license with your credit card", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_at_least_one_day.
        /// </summary>
        public static string Select_at_least_one_day {
            get {
                // Underscore key whose entry must carry the same underscores.
                return ResourceManager.GetString("Select_at_least_one_day", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_or_enter_the_name_of_your_country.
        /// </summary>
        public static string Select_or_enter_the_name_of_your_country {
            get {
                // Spaced sentence key passed as is to GetString.
                return ResourceManager.GetString("Select or enter the name of your country", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_period_interval.
        /// </summary>
        public static string Select_period_interval {
            get {
                // Spaced key with lower-case words after the first, matched exactly.
                return ResourceManager.GetString("Select period interval", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Select_the_discipline__activity_and_time_preference.
        /// </summary>
        public static string Select_the_discipline__activity_and_time_preference {
            get {
                // The double underscore stands where the identifier would have a comma; in this
                // key it is literal and must appear in the entry name.
                return ResourceManager.GetString("Select_the_discipline__activity_and_time_preference", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Semester.
        /// </summary>
        public static string Semester {
            get {
                // Singular key, separate from "Semesters".
                return ResourceManager.GetString("Semester", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Semesters.
        /// </summary>
        public static string Semesters {
            get {
                // Plural key with its own entry and translation.
                return ResourceManager.GetString("Semesters", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SEND.
        /// </summary>
        public static string SEND {
            get {
                // Upper-case key, separate from the "Send ..." keys that follow.
                return ResourceManager.GetString("SEND", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_a_feedback.
        /// </summary>
        public static string Send_a_feedback {
            get {
                // Spaced key with lower-case "a feedback", matched as written.
                return ResourceManager.GetString("Send a feedback", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_A_test_message_from_galneTra.
        /// </summary>
        public static string Send_A_test_message_from_galneTra {
            get {
                // Underscore key that includes a product word. The whole string is the key.
                return ResourceManager.GetString("Send_A_test_message_from_galneTra", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_all_graded_results_via_SMS.
        /// </summary>
        public static string Send_all_graded_results_via_SMS {
            get {
                // A spaced key that differs from "Send graded result via SMS" by the words "all"
                // and "results". Each has its own entry.
                return ResourceManager.GetString("Send all graded results via SMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_Email.
        /// </summary>
        public static string Send_Email {
            get {
                // Underscore key equal to the identifier.
                return ResourceManager.GetString("Send_Email", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_graded_result_via_SMS.
        /// </summary>
        public static string Send_graded_result_via_SMS {
            get {
                // Spaced key, distinct from the plural and underscore variants near it.
                return ResourceManager.GetString("Send graded result via SMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_grades_results_via_SMS.
        /// </summary>
        public static string Send_grades_results_via_SMS {
            get {
                // Underscore key; "grades_results" is spelled as written and must match the entry.
                return ResourceManager.GetString("Send_grades_results_via_SMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_Sms.
        /// </summary>
        public static string Send_Sms {
            get {
                // Mixed-case "Sms" in the key is separate from the upper-case "SMS" in the spaced
                // keys.
                return ResourceManager.GetString("Send_Sms", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_Sms_OnClick_Send__0__of__1__results_via_SMS.
        /// </summary>
        public static string Send_Sms_OnClick_Send__0__of__1__results_via_SMS {
            get {
                // The __0__ and __1__ markers stay as literal characters of the key. Both values
                // come from the caller after the lookup.
                return ResourceManager.GetString("Send_Sms_OnClick_Send__0__of__1__results_via_SMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_Sms_OnClick_Send_sms_to__0_.
        /// </summary>
        public static string Send_Sms_OnClick_Send_sms_to__0_ {
            get {
                // Carries one literal __0__ marker; the getter returns the text without
                // substitution.
                return ResourceManager.GetString("Send_Sms_OnClick_Send_sms_to__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_sms_to_all_students_enrolled_in__0_.
        /// </summary>
        public static string Send_sms_to_all_students_enrolled_in__0_ {
            get {
                // The __0__ marker at the end is part of the key and is not filled here.
                return ResourceManager.GetString("Send_sms_to_all_students_enrolled_in__0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_sms_to_all_students_enrolled_in_this_class.
        /// </summary>
        public static string Send_sms_to_all_students_enrolled_in_this_class {
            get {
                // Spaced sentence key, separate from the marker key just above.
                return ResourceManager.GetString("Send sms to all students enrolled in this class", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Send_this_mark_using_SMS.
        /// </summary>
        public static string Send_this_mark_using_SMS {
            get {
                // Spaced key with upper-case "SMS", matched exactly.
                return ResourceManager.GetString("Send this mark using SMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SendGrid.
        /// </summary>
        public static string SendGrid {
            get {
                // Single camel-case key read like every other; the getter connects to nothing
                // beyond ResourceManager.
                return ResourceManager.GetString("SendGrid", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sending_sms_to__0__is_not_supported_by_for_your_account_.
        /// </summary>
        public static string Sending_sms_to__0__is_not_supported_by_for_your_account_ {
            get {
                // A long key with a literal __0__ marker and a trailing underscore. Both must
                // appear in the entry name.
                return ResourceManager.GetString("Sending_sms_to__0__is_not_supported_by_for_your_account_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Senegal.
        /// </summary>
        public static string Senegal {
            get {
                // One-word key with its own entry, looked up through the current resourceCulture.
                return ResourceManager.GetString("Senegal", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_changed_to__0__.
        /// </summary>
        public static string Server_changed_to__0__ {
            get {
                // The __0__ marker and the trailing double underscore are literal parts of the
                // key.
                return ResourceManager.GetString("Server_changed_to__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_IP_or_URL.
        /// </summary>
        public static string Server_IP_or_URL {
            get {
                // Spaced key with upper-case "IP" and "URL", matched as written.
                return ResourceManager.GetString("Server IP or URL", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_is__0__.
        /// </summary>
        public static string Server_is__0__ {
            get {
                // A short key with one literal __0__ marker; the caller supplies its value.
                return ResourceManager.GetString("Server_is__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_is_not_reachable.
        /// </summary>
        public static string Server_is_not_reachable {
            get {
                // Underscore key, separate from the "..._at__0__" variant below.
                return ResourceManager.GetString("Server_is_not_reachable", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_is_not_reachable_at__0__.
        /// </summary>
        public static string Server_is_not_reachable_at__0__ {
            get {
                // Adds a literal __0__ marker to the previous key, making it a separate entry.
                return ResourceManager.GetString("Server_is_not_reachable_at__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_is_reachable_at__0__.
        /// </summary>
        public static string Server_is_reachable_at__0__ {
            get {
                // Like its "not reachable" counterpart, the marker is left unfilled by this
                // getter.
                return ResourceManager.GetString("Server_is_reachable_at__0__", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Server_Name__.
        /// </summary>
        public static string Server_Name__ {
            get {
                // The space and colon became the two trailing underscores of Server_Name__. The
                // key keeps " :".
                return ResourceManager.GetString("Server Name :", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Servers_galneTra.
        /// </summary>
        public static string Servers_galneTra {
            get {
                // Spaced key containing a product word, passed unchanged.
                return ResourceManager.GetString("Servers galneTra", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of ServerStatus_Start_server.
        /// </summary>
        public static string ServerStatus_Start_server {
            get {
                // The key has a prefix followed by an underscore phrase and must match the entry
                // exactly.
                return ResourceManager.GetString("ServerStatus_Start_server", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of ServerStatus_starting___.
        /// </summary>
        public static string ServerStatus_starting___ {
            get {
                // Lower-case "starting" and three trailing underscores are both part of the key.
                return ResourceManager.GetString("ServerStatus_starting___", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of ServerStatus_stopping___.
        /// </summary>
        public static string ServerStatus_stopping___ {
            get {
                // Same pattern as the starting key, with its own entry and the same
                // three-underscore ending.
                return ResourceManager.GetString("ServerStatus_stopping___", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Service_Account.
        /// </summary>
        public static string Service_Account {
            get {
                // Underscore key equal to the identifier.
                return ResourceManager.GetString("Service_Account", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Service_unavailable.
        /// </summary>
        public static string Service_unavailable {
            get {
                // Lower-case "unavailable" in the key must match the entry's case.
                return ResourceManager.GetString("Service_unavailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Session.
        /// </summary>
        public static string Session {
            get {
                // Singular key, separate from "Sessions".
                return ResourceManager.GetString("Session", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sessions.
        /// </summary>
        public static string Sessions {
            get {
                // Plural key with its own entry.
                return ResourceManager.GetString("Sessions", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Settings.
        /// </summary>
        public static string Settings {
            get {
                // Plain key looked up afresh on each read.
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of she.
        /// </summary>
        public static string she {
            get {
                // This key is all lower case, and the identifier keeps it that way.
                return ResourceManager.GetString("she", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sheet_and_rows_to_import.
        /// </summary>
        public static string Sheet_and_rows_to_import {
            get {
                // Spaced sentence key; each blank is part of the lookup.
                return ResourceManager.GetString("Sheet and rows to import", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sheet_Name.
        /// </summary>
        public static string Sheet_Name {
            get {
                // Spaced key, separate from "Sheet and rows to import".
                return ResourceManager.GetString("Sheet Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Shipping_method__0__for_order__1__is_not_supported_.
        /// </summary>
        public static string Shipping_method__0__for_order__1__is_not_supported_ {
            get {
                // The __0__ and __1__ markers and the trailing underscore are literal key
                // characters. Both values are supplied by the caller.
                return ResourceManager.GetString("Shipping_method__0__for_order__1__is_not_supported_", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Show_Background_Graphics.
        /// </summary>
        public static string Show_Background_Graphics {
            get {
                // Spaced key whose capitalised words must match the entry.
                return ResourceManager.GetString("Show Background Graphics", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Show_Footer.
        /// </summary>
        public static string Show_Footer {
            get {
                // Spaced key with its own entry, independent of the other "Show ..." keys.
                return ResourceManager.GetString("Show Footer", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Show_Qr_Code.
        /// </summary>
        public static string Show_Qr_Code {
            get {
                // Spaced key, with "Qr" spelled exactly as written.
                return ResourceManager.GetString("Show Qr Code", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Show_School_Logo.
        /// </summary>
        public static string Show_School_Logo {
            get {
                // Spaced key, matched as written like the other "Show ..." keys.
                return ResourceManager.GetString("Show School Logo", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Shutdown.
        /// </summary>
        public static string Shutdown {
            get {
                // One-word key fetched on each access; the getter does nothing beyond returning
                // the text.
                return ResourceManager.GetString("Shutdown", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sign_up_for_our_newsletters_and_exciting_new_features_updates.
        /// </summary>
        public static string Sign_up_for_our_newsletters_and_exciting_new_features_updates {
            get {
                // A long spaced sentence key; any difference in spacing would stop it matching its
                // entry.
                return ResourceManager.GetString("Sign up for our newsletters and exciting new features updates", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Signature___stamp_of_the_cashier.
        /// </summary>
        public static string Signature___stamp_of_the_cashier {
            get {
                // The three underscores between "Signature" and "stamp" are part of the key.
                return ResourceManager.GetString("Signature___stamp_of_the_cashier", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Skipped.
        /// </summary>
        public static string Skipped {
            get {
                // Past-tense key, separate from "Skipping".
                return ResourceManager.GetString("Skipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Skipping.
        /// </summary>
        public static string Skipping {
            get {
                // Progressive-form key read independently of "Skipped".
                return ResourceManager.GetString("Skipping", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Smart.
        /// </summary>
        public static string Smart {
            get {
                // One-word key looked up through the same resourceCulture as all the others.
                return ResourceManager.GetString("Smart", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sms.
        /// </summary>
        public static string Sms {
            get {
                // Short mixed-case key, distinct from "SMS Balance:" and "Sms___Emails".
                return ResourceManager.GetString("Sms", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of Sms___Emails.
        /// </summary>
        public static string Sms___Emails {
            get {
                // Three underscores join the two words in this key, and the entry must use the
                // same three.
                return ResourceManager.GetString("Sms___Emails", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string value of SMS_Balance_.
        /// </summary>
        public static string SMS_Balance_ {
            get {
                // The colon became the trailing underscore of SMS_Balance_. The key keeps the
                // colon and the space before "Balance".
                return ResourceManager.GetString("SMS Balance:", resourceCulture);
            }
        }
    }
}
