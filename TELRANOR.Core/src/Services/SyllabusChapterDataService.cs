/*
 * Serves syllabus chapter work through one static SyllabusChapterRepository: chapters for a
 * subject, board, medium and class, then chapter content, chapter questions by round, and saving
 * answers or creating and updating questions. Every method forwards its arguments in order and
 * returns the repository value unchanged.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class SyllabusChapterDataService
    {
        static SyllabusChapterRepository syllabusChapterRepository = new SyllabusChapterRepository();

        /// <summary>
        /// Questions are scoped to both the admission and the chapter, and any per-round selection
        /// happens in the repository.
        /// </summary>
        public List<ChapterQuestion> GetChapterQuestionByRound(string securityKey,
      long admissionId, long chapterId)
        {
            return syllabusChapterRepository.GetChapterQuestionByRound(securityKey,
                admissionId, chapterId);
        }

        /// <summary>
        /// The whole answer object is passed, and a boolean is the only success signal.
        /// </summary>
        public bool SaveChapterQuestionAnswer(ChapterQuestionAnswer
          chapterQuestionAnswer)
        {
            return syllabusChapterRepository.SaveChapterQuestionAnswer(chapterQuestionAnswer);
        }

        /// <summary>
        /// The id named chaptorId is forwarded as given and returns the chapter's content list.
        /// </summary>
        public List<ChapterContent> GetContentByChaptorId(string securityKey, long chaptorId)
        {
            return syllabusChapterRepository.GetContentByChaptorId(securityKey, chaptorId);
        }

        /// <summary>
        /// Four ids narrow the chapter list together, in the order subject, board, medium, class.
        /// Passing them in another order compiles but selects different chapters.
        /// </summary>
        public List<SyllabusChapter> GetSyllabusChapterBySubjectId
            (string securityKey, long subjectId, long boardId, long mediumId, long classId)
        {
            return syllabusChapterRepository.GetSyllabusChapterBySubjectId
                (securityKey, subjectId, boardId, mediumId, classId);
        }

        public List<ChapterQuestion> GetQuestionsByChapterId(string securityKey, long chapterId)
        {
            return syllabusChapterRepository.GetQuestionsByChapterId(securityKey, chapterId);
        }

        /// <summary>
        /// New questions and edits use separate calls, SaveChapterQuestion and
        /// UpdateChapterQuestion, each returning a boolean.
        /// </summary>
        public bool SaveChapterQuestion(ChapterQuestion chapterQuestion)
        {
            return syllabusChapterRepository.SaveChapterQuestion(chapterQuestion);
        }

        public bool UpdateChapterQuestion(ChapterQuestion chapterQuestion)
        {
            return syllabusChapterRepository.UpdateChapterQuestion(chapterQuestion);
        }
    }
}
