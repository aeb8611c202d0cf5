/*
 * Defines one menu entry, readable from and writable to JSON under camelCase keys, plus three
 * methods that each build a fixed, ordered list of entries in code. Each call allocates a new list
 * of new objects, so a caller may edit or reorder what it receives without affecting any other
 * caller. The school master page switches on MenuId to pick the page to open, so the ids act as
 * routing keys while MenuName and MenuImage only feed the display.
 */
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Instances serve both as data rows and, through a throwaway instance, as the source of the
    /// built-in lists; the list methods read no instance state.
    /// </summary>
    public class SchoolMenu
    {
        /// <summary>
        /// No entry built below assigns ApplicationId, so it stays null unless JSON input supplies
        /// it.
        /// </summary>
        [JsonPropertyName("applicationId")]
        public string? ApplicationId { set; get; }

        /// <summary>
        /// MenuId is the value code branches on; MenuName is display text and can differ for the
        /// same id, as Results shows in the parent list.
        /// </summary>
        [JsonPropertyName("menuId")]
        public string? MenuId { get; set; }

        [JsonPropertyName("menuName")]
        public string? MenuName { get; set; }

        /// <summary>
        /// Holds an image file name such as dashboard.png, not a path or a loaded image.
        /// </summary>
        [JsonPropertyName("menuImage")]
        public string? MenuImage { get; set; }

        [JsonPropertyName("menuArabicName")]
        public string? MenuArabicName { get; set; }
        /// <summary>
        /// Returns five entries in display order; each MenuId has a matching case in the
        /// SchoolMaster selection switch, four of them through nameof of the target page type, so
        /// renaming either the id or the page type sends that entry silently to the default case.
        /// </summary>
        public List<SchoolMenu> GetSchoolMasterMenu()
        {
            List<SchoolMenu> menus = new List<SchoolMenu>
            {
                new SchoolMenu
                {
                    // Kept first, so it is the first item the bound list shows.
                    MenuId = "Dashboard",
                    MenuName = "Dashboard",
                    MenuImage = "dashboard.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "ClassMaster",
                    MenuName = "Class Master",
                    MenuImage = "class_master.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "StaffMaster",
                    MenuName = "Staff Master",
                    MenuImage = "staff_master.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "SchoolInfo",
                    MenuName = "School Info",
                    MenuImage = "school_info.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "ClassesAllList",
                    MenuName = "Classes All List",
                    MenuImage = "classes_all_list.png",
                    MenuArabicName = "",
                },
                  
            };
            // Built fresh per call, so the per-appearance reload in SchoolMaster yields new
            // objects each time.
            return menus;
        }
        /// <summary>
        /// Returns eight entries; every one of them also appears with the same MenuId in
        /// GetParentMenu, which adds Fee, StaffAttendance, CAST, FES and LeaveAppications for
        /// thirteen in all.
        /// </summary>
        public List<SchoolMenu> GetMenu()
        {
            List<SchoolMenu> menus = new List<SchoolMenu>
            {
                new SchoolMenu
                {
                    // Ids here equal those in the parent list, so a handler keyed on MenuId can
                    // serve entries from both lists alike.
                    MenuId = "Results",
                    MenuName = "Results",
                    MenuImage = "report_card.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "Accounts",
                    MenuName = "Accounts",
                    MenuImage = "accounts.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "Events",
                    MenuName = "Events",
                    MenuImage = "events.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "TimeTable",
                    MenuName = "Timetable",
                    MenuImage = "timetable.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Exams",
                    MenuName = "Exams",
                    MenuImage = "exam_timetable.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Syllabus",
                    MenuName = "Syllabus",
                    MenuImage = "syllabus.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Assignments",
                    MenuName = "Assignments",
                    MenuImage = "assignments.png",
                    MenuArabicName = "",
                },
                   new SchoolMenu
                {
                    MenuId = "News",
                    MenuName = "News",
                    MenuImage = "news.png",
                    MenuArabicName = "",
                }
            };

            return menus;
        }

        /// <summary>
        /// Returns thirteen entries in a fixed order that interleaves the extra ids among the
        /// shared ones, for example Fee and StaffAttendance sit between Results and Accounts, and
        /// CAST and FES between Events and TimeTable.
        /// </summary>
        public List<SchoolMenu> GetParentMenu()
        {
            List<SchoolMenu> menus = new List<SchoolMenu>
            {
                new SchoolMenu
                {
                    // Same MenuId as in GetMenu but labelled Result here, so code matching entries
                    // across lists should compare MenuId, not MenuName.
                    MenuId = "Results",
                    MenuName = "Result",
                    MenuImage = "report_card.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "Fee",
                    MenuName = "Fee",
                    MenuImage = "fee_services.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "StaffAttendance",
                    MenuName = "Staff Attendance",
                    MenuImage = "staff_attendance.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "Accounts",
                    MenuName = "Accounts",
                    MenuImage = "accounts.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "Events",
                    MenuName = "Events",
                    MenuImage = "events.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "CAST",
                    MenuName = "CAST",
                    MenuImage = "CAST.png",
                    MenuArabicName = "",
                },
                 new SchoolMenu
                {
                    MenuId = "FES",
                    MenuName = "FES",
                    MenuImage = "family_earning_scheme.png",
                    MenuArabicName = "",
                },
                new SchoolMenu
                {
                    MenuId = "TimeTable",
                    MenuName = "Timetable",
                    MenuImage = "timetable.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Exams",
                    MenuName = "Exams",
                    MenuImage = "exam_timetable.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Syllabus",
                    MenuName = "Syllabus",
                    MenuImage = "syllabus.png",
                    MenuArabicName = "",
                },
                  new SchoolMenu
                {
                    MenuId = "Assignments",
                    MenuName = "Assignments",
                    MenuImage = "assignments.png",
                    MenuArabicName = "",
                },
                   new SchoolMenu
                {
                    MenuId = "News",
                    MenuName = "News",
                    MenuImage = "news.png",
                    MenuArabicName = "",
                },
                   new SchoolMenu
                {
                    MenuId = "LeaveAppications",
                    MenuName = "Leave Appications",
                    MenuImage = "leave_applications.png",
                    MenuArabicName = "",
                }
            };
            // The final entry's id is LeaveAppications exactly as written; switch cases and
            // ordinal string comparison match letter for letter, so any consumer must use that
            // same string.
            return menus;

        }
    }
}
