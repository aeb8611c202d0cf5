/*
 * Code-behind for a student home page: after the XAML content is built, it reads the stored
 * student record, shows the class name in a label, then awaits the quiz-list load.
 */
using TELRANOR.App.Models;
using TELRANOR.App.Models.Galravo;
using TELRANOR.App.Services.Galravo;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Threading.Tasks;


namespace TELRANOR.App.Views.Galravo;

[XamlFilePath("Views\\Galravo\\GalravoStudentHome.xaml")]
public partial class GalravoStudentHome : ContentPage
{
 readonly GalravoService ps = new();
 ObservableCollection<QuizResultModel> AttemptedQuiz;
 ObservableCollection<QuizResultModel> PendingQuizList;
	public GalravoStudentHome()
	{
		InitializeComponent();
	   
		// PrepareUI is async void, so the constructor returns without waiting for it; it follows
		// InitializeComponent because it writes to a label from the page content.
		PrepareUI();
    }
 async void PrepareUI()
 {
		StudentInfo studentInfo = Preference.GetStudentData();
		ClassAllocatedLabel.Text = studentInfo.ClassName;
		// The label is set before the await, so the class name appears while the quiz load is
		// still pending.
		await LoadQuizList(studentInfo);
	}

 async Task LoadQuizList(StudentInfo st)
 {
		StudentInfo studentInfo = Preference.GetStudentData();
	}

  async Task LoadClassList()
  {
  }

 void LoadSelectUnitList(IEnumerable<string> UnitNameList)
 {
  }

 private async void AttemptStudentQuiz(object sender, EventArgs e)
 {
 }

 void ResetStudentQuiz(object sender, EventArgs e)
 {

 }

 private async void GotToStudentAnalyzer(object sender, EventArgs e)
 {
  }
}
