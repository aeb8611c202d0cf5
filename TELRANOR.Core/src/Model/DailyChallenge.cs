/*
 * Holds one student's daily challenge: its title, questions, marks, completion flag and completion
 * time. It is data only, and lstQuestion is null until it is set.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
  public class DailyChallenge
    {
        public long DailyChallengeId { get; set; }
        public string Title { get; set; }
        public Student Student { get; set; }
        public DateTime CompleteTime { get; set; }
        public int Marks { get; set; }
        public bool IsComplete { get; set; }

        public List<Question> lstQuestion { get; set; }
    }
}
