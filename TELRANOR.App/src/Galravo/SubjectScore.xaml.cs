/*
 * Shows one student's per-subject scores as a list and a bar chart, and opens a chapter-wise
 * report for a tapped subject. The constructor stores the student and fills a colour palette. Each
 * time the page appears, it fetches the subject scores with the member's security key and the
 * student's id, then works out a percentage for each subject. It binds those subjects to the list
 * and builds one coloured bar per subject. Selecting a list item pushes the report page for that
 * student and subject.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using Microcharts;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Galravo;

public partial class SubjectScore : ContentPage
{

    Student selectedStudent = new Student();
    /// <summary>
    /// Bar colours, matched by position: chart entry i takes colour i. The constructor adds 49
    /// colours, as two runs of 20 and then the first 9 again.
    /// </summary>
    List<Color> myList = new List<Color>();
    public SubjectScore(Student selectedStudent)
    {
        InitializeComponent();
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
        base.OnAppearing();

        try
        {
            Subject aSubject = new Subject();
            // Runs on every appearance, so returning to the page fetches the scores again.
            List<Subject> aSubjectList = await aSubject.GetSubjectScore(App.Member.SecurityKey, selectedStudent.StudentId);

            // Sizes the list at 60 units per subject, so 5 subjects give 300.
            this.cvSubjectList.HeightRequest = aSubjectList.Count * 60;
            foreach (Subject item in aSubjectList)
            {
                if (item.CorrectAns > 0)
                {
                    // Integer percentage, truncated: 7 correct out of 9 gives 700 / 9 = 77.
                    item.Score = (item.CorrectAns * 100) / item.Questions;
                }
                else
                {
                    // Zero or negative correct counts score 0 without any division.
                    item.Score = 0;
                }
            }
            this.cvSubjectList.ItemsSource = aSubjectList;

            List<ChartEntry> entries = new List<ChartEntry>() { };
            int Cnt = 0;

            foreach (Subject item in aSubjectList)
            {
                entries.Add(new ChartEntry((float)aSubjectList[Cnt].Score)
                {
                    Color = SkiaSharp.SKColor.Parse(myList[Cnt].ToHex()),
                    Label = aSubjectList[Cnt].EnglishName,
                    ValueLabel = aSubjectList[Cnt].Score.ToString(),
                });
                Cnt = Cnt + 1;
            }

            // With no subjects, no new chart is assigned, so a chart from an earlier appearance
            // stays in place.
            if (entries.Count > 0)
                this.grDivisionEnrollment.Chart = new BarChart() { Entries = entries };

            if (this.grDivisionEnrollment.Chart != null)
                this.grDivisionEnrollment.Chart.LabelTextSize = 30;

        }
        catch (Exception ex)
        {
            // Any failure is logged with the member and this method's name, and the page keeps
            // whatever it already showed.
            ExceptionLog.SaveErrorLog(ex, App.Member, "SubjectScore.OnAppearing");
        }
    }

    private async void cvSubjectList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var aSubject = e.CurrentSelection.FirstOrDefault() as Subject;
        // A cleared selection yields null, so nothing opens.
        if (aSubject == null)
            return;
        await Navigation.PushAsync(new ChapterWiseScoreReport(selectedStudent, aSubject));
    }
}
