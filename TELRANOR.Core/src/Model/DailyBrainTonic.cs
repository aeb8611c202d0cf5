/*
 * Bundles one date's daily items: a quote, a topic of the day, a day-in-history entry, a person
 * and a place as Content, did-you-know, state and country question lists, vocabulary words and a
 * curiosity question. It is data only, and each list is null until it is set.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class DailyBrainTonic
    {
        public DateTime CurrentDate { get; set; }
        public Quote Quote { get; set; }
        public Content TopicOfTheDay { get; set; }
        public Content DayInHistory { get; set; }
        public List<Question> lstDidYouKnow { get; set; }
        public List<DictionaryWord> ImproveVocabulary { get; set; }
        public CuriosityQuestion CuriosityQuestion { get; set; }
        public List<Question> lstKnowState { get; set; }
        public List<Question> lstKnowCountry { get; set; }
        public Content Person { get; set; }
        public Content Place { get; set; }
    }
}
