/*
 * Shows one student's scores for each level of one syllabus chapter, both as a list and as a
 * chart, and opens an assessment view when a level is picked. The constructor stores the student
 * and chapter and fills a color palette. OnAppearing then fetches the levels with the member's
 * security key and binds them to the list. It also builds one chart entry per level, colored by
 * that level's position. Selecting a level of type 1 opens either its result or the assessment
 * itself. Exceptions in both handlers are logged and not rethrown.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using Microcharts;
using Microsoft.Maui.Controls.Xaml;
using SkiaSharp;
using System.Linq;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChapterLevelScoreReport : ContentPage
{
	Student selectedStudent = new Student();
	List<UserLevel> lstUserLevel = new List<UserLevel>();
	/// <summary>
	/// Colors repeat within this palette of 49 entries. Chart entry i takes myList[i], so its size
	/// sets how many levels can be colored.
	/// </summary>
	List<Color> myList = new List<Color>();
	SyllabusChapter selectedChapter = new SyllabusChapter();
	public ChapterLevelScoreReport(Student selectedStudent,SyllabusChapter chapter)
	{
		InitializeComponent();
		selectedChapter=chapter;
        this.selectedStudent = selectedStudent;
       
        myList.Add(Colors.DeepPink);
        myList.Add(Colors.DeepSkyBlue);
        myList.Add(Colors.Firebrick);
        myList.Add(Colors.Bisque);
        myList.Add(Colors.Blue);
        myList.Add(Colors.BlueViolet);
        myList.Add(Colors.Brown);
        myList.Add(Colors.BurlyWood);
        myList.Add(Colors.Gray);
        myList.Add(Colors.Green);
        myList.Add(Colors.GreenYellow);
        myList.Add(Colors.DarkGoldenrod);
        myList.Add(Colors.BurlyWood);
        myList.Add(Colors.IndianRed);
        myList.Add(Colors.OrangeRed);
        myList.Add(Colors.DarkOliveGreen);
        myList.Add(Colors.PaleVioletRed);
        myList.Add(Colors.Yellow);
        myList.Add(Colors.Pink);
        myList.Add(Colors.Orange);
        myList.Add(Colors.DeepPink);
        myList.Add(Colors.DeepSkyBlue);
        myList.Add(Colors.Firebrick);
        myList.Add(Colors.Bisque);
        myList.Add(Colors.Blue);
        myList.Add(Colors.BlueViolet);
        myList.Add(Colors.Brown);
        myList.Add(Colors.BurlyWood);
        myList.Add(Colors.Gray);
        myList.Add(Colors.Green);
        myList.Add(Colors.GreenYellow);
        myList.Add(Colors.DarkGoldenrod);
        myList.Add(Colors.BurlyWood);
        myList.Add(Colors.IndianRed);
        myList.Add(Colors.OrangeRed);
        myList.Add(Colors.DarkOliveGreen);
        myList.Add(Colors.PaleVioletRed);
        myList.Add(Colors.Yellow);
        myList.Add(Colors.Pink);
        myList.Add(Colors.Orange);
        myList.Add(Colors.DeepPink);
        myList.Add(Colors.DeepSkyBlue);
        myList.Add(Colors.Firebrick);
        myList.Add(Colors.Bisque);
        myList.Add(Colors.Blue);
        myList.Add(Colors.BlueViolet);
        myList.Add(Colors.Brown);
        myList.Add(Colors.BurlyWood);
        myList.Add(Colors.Gray);
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lblSubejctName.Text = "Subject Name: " + selectedChapter.Subject.SubjectName;
            lblChapterName.Text = "Chapter Name: " + selectedChapter.ChapterName;
            // Runs on each appearance, so the level list, list height and chart are rebuilt every
            // time the page is shown.
            lstUserLevel = await new UserLevel().GetLevelScoreByChapterId(App.Member.SecurityKey, selectedStudent.StudentId, selectedChapter.ChapterId);

            cvLevel.ItemsSource = lstUserLevel;
            // Each row is given 80 units of height, so for example 3 levels give a height request
            // of 240.
            cvLevel.HeightRequest = lstUserLevel.Count * 80;

            List<ChartEntry> chartEntry = new List<ChartEntry>();

            for (int i = 0; i < lstUserLevel.Count; i++)
            {
                // The plotted value is the score converted to int, while ValueLabel shows the
                // score's own text, so the two can differ for fractional scores.
                chartEntry.Add(new ChartEntry(Convert.ToInt32(lstUserLevel[i].Score))
                {
                    Color = SKColor.Parse(myList[i].ToHex()),
                    Label = "Level No: " + lstUserLevel[i].LevelNo.ToString(),
                    ValueLabel = lstUserLevel[i].Score.ToString()
                });
            }
            
            // With no levels, no chart is assigned.
            if (chartEntry.Count > 0)
            {
                // One entry is drawn as a bar, and two or more as a line across the levels in list
                // order.
                if (chartEntry.Count == 1)
                {
                    grDivisionEnrollment.Chart = new BarChart { Entries = chartEntry };
                }
                else
                {
                    grDivisionEnrollment.Chart = new LineChart { Entries = chartEntry };
                }

                grDivisionEnrollment.Chart.LabelTextSize = 30;
            }
        }
        catch (Exception ex)
        {
            // Failures, such as a failed fetch, are logged and leave the page as far as it was
            // filled.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ChapterLevelScoreReport.OnAppearing");
        }
    }

    async private void cvLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // Takes the first selected item, cast to UserLevel.
            UserLevel userLevel = e.CurrentSelection.FirstOrDefault() as UserLevel;

            userLevel.Chapter = new SyllabusChapter();
            // The page's chapter is attached to the selected level.
            userLevel.Chapter = selectedChapter;
            // Only levels with type id 1 lead anywhere, and other types do nothing on selection.
            if (userLevel.LevelType.LevelTypeId == 1)
            {
                // When every question is solved, the result is shown; otherwise the assessment
                // opens. Both are opened as modals with the level id and null.
                if (userLevel.TotalQues == userLevel.SolvedQues)
                    await Navigation.PushModalAsync(new AssessmentResult(userLevel.UserLevelId, null));
                else
                    await Navigation.PushModalAsync(new AssessmentPage(userLevel.UserLevelId, null));
            }
        }
        catch (Exception ex)
        {
            // Errors during selection or navigation are logged without rethrowing.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ChapterLevelScoreReport.OnAppearing");
        }
    }
}
