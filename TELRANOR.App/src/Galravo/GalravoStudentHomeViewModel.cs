using CommunityToolkit.Mvvm.ComponentModel;
using TELRANOR.App.Views.Galravo;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.ViewModels.Galravo
{
    /// <summary>
    /// GalravoStudentHome's data. Each panel repeats a page of the app and makes its Core calls:
    /// Study Status (SubjectScore), Assessment and Relearn (AssessmentHome), Revision
    /// (RevisionTestReportPage), Progress (ReportCard) and School Rank (SchoolRank).
    /// </summary>
    partial class GalravoStudentHomeViewModel : ObservableObject
    {
        [ObservableProperty] List<SchoolMenu> galravoMenus;
        [ObservableProperty] List<m_subject> subjectList;
        [ObservableProperty] List<string> subjects;
        [ObservableProperty] List<string> chapters;
        [ObservableProperty] List<string> assessmentTypes = new() { "All Assessments", "Completed Assessments", "Incompleted Assessments", "New Assessments", "Incompleted Activities" };
        [ObservableProperty] List<Task_Student_Mapping> levels;
        [ObservableProperty] List<Task_Student_Mapping> revisionTests;
        [ObservableProperty] List<SchoolRankStudent> schoolRanking;
        [ObservableProperty] List<string> classes;
        [ObservableProperty] string pagingStatus;
        [ObservableProperty] string searchText;
        [ObservableProperty] bool isReportFilterVisible;
        [ObservableProperty] string studentName;
        [ObservableProperty] string subscribedService;
        [ObservableProperty] string subscriptionDate;
        [ObservableProperty] string subscriptionType;
        [ObservableProperty] string totalLevel;
        [ObservableProperty] string revisionTestCount;
        [ObservableProperty] string galravoScore;
        [ObservableProperty] string relationshipManager;

        /// <summary>
        /// The menu id of the panel shown (Core's SchoolMenu.GetGalravoMenu(int) ids); it decides
        /// which list the pagers move.
        /// </summary>
        public string SelectedMenu
        {
            get => selectedMenu;
            set { selectedMenu = value; displyItemFrom = 0; }
        }
        string selectedMenu;

        List<m_subject> lstSubjectScore = new();
        List<Subject> lstSubject = new();
        List<SyllabusChapter> lstChapter = new();
        List<UserLevel> lstUserLevel = new();
        List<Task_Student_Mapping> lstDisplayLevel = new();
        List<Task_Student_Mapping> lstRevisionTest = new();
        List<SchoolRankStudent> lstRanking = new();
        List<SchoolClass> lstClass = new();
        int displyItemFrom;
        // The levels' filter last picked, so a reload lists what the pickers say.
        Func<UserLevel, bool> levelFilter = x => true;

        Student student => App.Member.SelectedStudent;
        INavigation navigation => Shell.Current.Navigation;

        public async Task Load()
        {
            GalravoMenus = new SchoolMenu().GetGalravoMenu(0);
            if (App.Member == null)
                return;
            await Run(nameof(Load), async () =>
            {
                // Scores worked out as SubjectScore does.
                List<Subject> lstScore = await new Subject().GetSubjectScore(App.Member.SecurityKey, student.StudentId);
                lstSubjectScore = lstScore.Select((x, i) => new m_subject { index = i + 1, SubjectId = x.SubjectId, Subject = x.SubjectName, TaskName = x.SubjectName, Score = x.CorrectAns > 0 ? (x.CorrectAns * 100) / x.Questions : 0 }).ToList();
                SubjectList = lstSubjectScore;
            });
            await Run(nameof(Load), LoadLevels);
            await Run(nameof(Load), async () =>
            {
                lstSubject = await new Subject().GetGalravoSubject(App.Member.SecurityKey, student.SchoolClass.ClassId, student.SchoolBoard.BoardId, student.LearningMedium.LearningMediumId);
                Subjects = lstSubject.Select(x => x.SubjectName).ToList();
            });
            await Run(nameof(Load), async () =>
            {
                List<RevisionTest> lstTest = await new RevisionTest().GetRevisionTestByStudentId(App.Member.SecurityKey, student.StudentId);
                lstRevisionTest = lstTest.Select(x => new Task_Student_Mapping { TaskName = "Test No: " + x.RevisionTestNo, Mode = x.ChapterNames, Score = x.TotalQues > 0 ? x.SolvedQues * 100 / x.TotalQues : 0, RevisionTest = x }).ToList();
                RevisionTests = Page(lstRevisionTest, 6);
            });
            await Run(nameof(Load), LoadReportCard);
            await Run(nameof(Load), async () =>
            {
                // Classes come only from the first school entry returned, as in SchoolRank.
                lstClass = (await new School().GetStandardMediumBoard(App.Member.SecurityKey))[0].lstClass;
                Classes = lstClass.Select(x => x.ClassName).ToList();
            });
            // The shown panel's list again, under its own paging text.
            ShowPage();
        }

        async Task LoadLevels()
        {
            // As AssessmentHome: levels are generated first, then the assignment levels listed.
            lstUserLevel = await new UserLevel().GenerateUserLevel(App.Member.SecurityKey, student.StudentId, student.SchoolDivision.DivisionId);
            lstUserLevel = await new UserLevel().GetUserGalravoAssignmentLevels(App.Member.SecurityKey, student.StudentId);
            ShowLevels(levelFilter);
        }

        async Task LoadReportCard()
        {
            // As ReportCard, for the selected student.
            ReportCardDashboard report = (await new ReportCardDashboard().GetReportCard(App.Member.SecurityKey, student.StudentId))[0];
            StudentName = student.FullName;
            SubscribedService = report.StandandName + " (" + report.Medium + ")";
            SubscriptionDate = report.OrderDate == "" ? report.GalravoDate.ToString() : report.OrderDate;
            if (report.OrderId == 0)
                SubscriptionType = student.School.MembershipType == 5 || student.School.MembershipType == 6 ? "School Subscription" : "Free Version";
            else
                SubscriptionType = "Subscribed version";
            TotalLevel = report.Levels.ToString();
            GalravoScore = report.CorrectAns == 0 ? "0%" : report.Score.ToString("F2");
            RevisionTestCount = report.TotalRevisionTests.ToString();
            RelationshipManager = report.RelationshipManager;
        }

        async Task Run(string name, Func<Task> work)
        {
            try
            {
                await work();
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex, App.Member, "GalravoStudentHomeViewModel." + name);
            }
        }

        void ShowLevels(Func<UserLevel, bool> filter)
        {
            levelFilter = filter;
            lstDisplayLevel = lstUserLevel.Where(filter).Select(x => new Task_Student_Mapping { TaskName = "L" + x.LevelNo + " " + x.Chapter?.ChapterName, Mode = x.LevelType?.LevelTypeName, Score = x.Score, NotificationMsg = x.LevelStatus?.StatusName, UserLevel = x }).ToList();
            displyItemFrom = 0;
            Levels = Page(lstDisplayLevel, 9);
        }

        /// <summary>
        /// One page of the list from displyItemFrom, with its status line.
        /// </summary>
        List<T> Page<T>(List<T> list, int onePageItems)
        {
            if (displyItemFrom >= list.Count)
                displyItemFrom = Math.Max(0, displyItemFrom - onePageItems);
            List<T> page = list.Skip(displyItemFrom).Take(onePageItems).ToList();
            PagingStatus = list.Count == 0 ? "" : "From " + (displyItemFrom + 1) + " to " + (displyItemFrom + page.Count) + " out of " + list.Count;
            return page;
        }

        /// <summary>
        /// Shows the current page of the shown panel's list.
        /// </summary>
        public void ShowPage()
        {
            if (SelectedMenu == "Revision")
                RevisionTests = Page(lstRevisionTest, 6);
            else if (SelectedMenu == "SchoolRank")
                SchoolRanking = Page(lstRanking, 6);
            else
                Levels = Page(lstDisplayLevel, 9);
        }

        int OnePageItems => SelectedMenu == "Revision" || SelectedMenu == "SchoolRank" ? 6 : 9;

        public Task PagingMoveBack()
        {
            displyItemFrom = Math.Max(0, displyItemFrom - OnePageItems);
            ShowPage();
            return Task.CompletedTask;
        }

        public Task PagingMoveNext()
        {
            displyItemFrom += OnePageItems;
            ShowPage();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A subject of the menu lists only its own score; null opens the subject score report, as
        /// ReportCard's Subject Score button does.
        /// </summary>
        public async void UpdateSelectedSubject(GalravoSubjectMenu menu)
        {
            if (menu == null)
                await navigation.PushAsync(new SubjectScore(student));
            else
                SubjectList = lstSubjectScore.Where(x => x.SubjectId == menu.SubjectMenu.SubjectId).ToList();
        }

        /// <summary>
        /// A subject row opens its chapter-wise score, as SubjectScore does.
        /// </summary>
        public async void UpdateSelectedTask(m_subject model)
        {
            await navigation.PushAsync(new ChapterWiseScoreReport(student, new Subject { SubjectId = model.SubjectId, SubjectName = model.Subject }));
        }

        public async void StartAssessment()
        {
            await Run(nameof(StartAssessment), LoadLevels);
        }

        public async void FilterSubject(int index)
        {
            await Run(nameof(FilterSubject), async () =>
            {
                lstChapter = await new SyllabusChapter().GetSubjectwiseLearnedChapter(App.Member.SecurityKey, lstSubject[index].SubjectId, student.StudentId);
                Chapters = lstChapter.Select(x => x.ChapterName).ToList();
                ShowLevels(x => x.Chapter.Subject.SubjectName == lstSubject[index].SubjectName);
            });
        }

        public void FilterChapter(int index)
        {
            ShowLevels(x => x.Chapter.ChapterName == lstChapter[index].ChapterName);
        }

        /// <summary>
        /// As AssessmentHome: the status is read from the colour each level carries.
        /// </summary>
        public void FilterAssessment(int index)
        {
            string[] colours = { null, "#219C90", "#E9B824", "#D83F31", "#FF4500" };
            ShowLevels(x => index == 0 || x.BackgroundColor == colours[index]);
        }

        public void FilterRelearnAssessment(int index)
        {
            FilterAssessment(index);
        }

        /// <summary>
        /// Content activities are the levels other than assessments (level type 1); question
        /// activities are the assessments.
        /// </summary>
        public void RelearnActivityFilter(bool isContent = false)
        {
            ShowLevels(x => (x.LevelType.LevelTypeId != 1) == isContent);
        }

        /// <summary>
        /// As AssessmentHome: an assessment opens its result once fully answered, else resumes; any
        /// other level opens the activity page.
        /// </summary>
        public async void ReviewAssessment(Task_Student_Mapping model)
        {
            UserLevel lvl = model.UserLevel;
            if (lvl.LevelType.LevelTypeId == 1)
            {
                if (lvl.TotalQues == lvl.SolvedQues)
                    await navigation.PushModalAsync(new AssessmentResult(lvl.UserLevelId, null));
                else
                    await navigation.PushModalAsync(new AssessmentPage(lvl.UserLevelId, null));
            }
            else
                await navigation.PushModalAsync(new ActivityLevelPage(lvl.UserLevelId, null));
        }

        public async void CreateRevisionTest()
        {
            await navigation.PushAsync(new NewRevisionTestPage());
        }

        /// <summary>
        /// As RevisionTestReportPage: a finished test opens its answer sheet, else it resumes.
        /// </summary>
        public async void ReviewRevision(Task_Student_Mapping model)
        {
            RevisionTest test = model.RevisionTest;
            if (test.TotalQues <= test.SolvedQues)
                await navigation.PushModalAsync(new RevisionTestAnswersheetPage(test.RevisionTestId, null));
            else
                await navigation.PushModalAsync(new RevisionAssessmentPage(test.RevisionTestId, null));
        }

        public async void SendNotification()
        {
            await Shell.Current.GoToAsync("NotificationList");
        }

        public async void GoToProfile()
        {
            await Shell.Current.GoToAsync("EditProfile");
        }

        /// <summary>
        /// As ReportCard's Strength and Weakness buttons.
        /// </summary>
        public async void UpdateStrengthWeakness(string report)
        {
            if (report == "Strength")
                await navigation.PushAsync(new StrengthReport(student));
            else
                await navigation.PushAsync(new WeaknessReport(student));
        }

        /// <summary>
        /// As SchoolRank: the rank of the school's students in the picked class.
        /// </summary>
        public async void FilterBySelectedClass(int index)
        {
            await Run(nameof(FilterBySelectedClass), async () =>
            {
                List<UserLevel> lstRank = await new UserLevel().GetSchoolStandardRank(App.Member.SecurityKey, student.School.SchoolId, lstClass[index].ClassId);
                lstRanking = lstRank.Select(x => new SchoolRankStudent
                {
                    StudentName = x.UserLevelId + ". " + x.Student?.FullName,
                    SchoolRankingSubjects = new() { new Dash_Skill_Subject_Report { subject = "Galravo Score", score = x.Score.ToString("F2") } }
                }).ToList();
                displyItemFrom = 0;
                SchoolRanking = Page(lstRanking, 6);
            });
        }

        /// <summary>
        /// As SchoolRank: names are matched against the lowercased search text; an empty text
        /// shows the whole list.
        /// </summary>
        public void SearchSchoolRanking()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
                SchoolRanking = lstRanking;
            else
                SchoolRanking = lstRanking.Where(x => x.StudentName.ToLower().Contains(SearchText.ToLower())).ToList();
        }

        // The school report and its class filter are the school rank page and its class picker.
        public async void GoToSchoolReport()
        {
            await navigation.PushAsync(new SchoolRank(student.School));
        }

        public void UpdateSubClassForReport() => ShowReportFilter(true);
        public void FilterBySelectedClassReport(int index) => FilterBySelectedClass(index);
        public void ShowReportFilter(bool isVisible) => IsReportFilterVisible = isVisible;
        public void UpdateSubClassForPSSFilter() => ShowPSSReportFilter(true);
        public void FilterBySelectedClassPSSReport(int index) => FilterBySelectedClass(index);
        public void ShowPSSReportFilter(bool isVisible) => IsReportFilterVisible = isVisible;

        // The subject/skill score report is SubjectScore; a subject or skill of it opens its
        // chapter-wise score. An empty selection (null) opens nothing.
        public void ShowPSSReport() => UpdateSelectedSubject(null);

        public void SelectPssSubject(m_subject model)
        {
            if (model != null)
                UpdateSelectedTask(model);
        }

        public void SelectPssSkill(Dash_Skill_Subject_Report model)
        {
            if (model != null)
                UpdateSelectedTask(new m_subject { SubjectId = model.SubjectId, Subject = model.subject });
        }

        // Each report opens as a page of its own, so going back from it is a pop.
        public async void GoBackSchoolReport() => await navigation.PopAsync();
        public async void GoBackPssSchoolReport() => await navigation.PopAsync();
        public async void BackToSkill() => await navigation.PopAsync();
        public async void BackToPSSSubject() => await navigation.PopAsync();
    }
}
