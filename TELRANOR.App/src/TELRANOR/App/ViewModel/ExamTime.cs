/*
 * Bindable holder for two exam timer strings: remaining time and time taken. Each setter ignores a
 * value equal to the current one; otherwise it stores the value and raises PropertyChanged with
 * the property's name. Bound views therefore refresh only on real changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TELRANOR.App.ViewModel
{
    public class ExamTime : INotifyPropertyChanged
    {
        /// <summary>
        /// Both start empty rather than null, so bound labels show nothing until the first value is
        /// set.
        /// </summary>
        private string remainingTime = string.Empty;
        private string timeTaken = string.Empty;

        public string RemainingTime
        {
            get { return remainingTime; }
            set
            {
                if (remainingTime == value)
                    return;
                remainingTime = value;
                // Trigger UI update
                OnPropertyChanged(nameof(RemainingTime));
            }
        }

        public string TimeTaken
        {
            get { return timeTaken; }
            set
            {
                if (timeTaken == value)
                    return;
                timeTaken = value;
                // Trigger UI update
                OnPropertyChanged(nameof(TimeTaken));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
