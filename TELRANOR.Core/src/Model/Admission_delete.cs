/*
 * Gathers one admission's details into a single object: linked school, academic year, student,
 * class, quota, attendance and staff objects, alongside flags, dates, the fee and the GR and roll
 * numbers.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class Admission_delete
    {
        public string SecurityKey { get; set; }
        public Int64 AdmissionId { set; get; }
        public School School { set; get; }
        public SchoolAcademicYear SchoolAcademicYear { set; get; }
        public Student Student { set; get; }
        public SchoolClass SchoolClass { set; get; }
        public bool IsFreshAdmission { set; get; }
        public DateTime AdmissionDate { set; get; }
        /// <summary>
        /// TotalFee is a decimal, so fee amounts keep exact base-ten values rather than binary
        /// floating-point ones.
        /// </summary>
        public decimal TotalFee { set; get; }
        public String GrNo { set; get; }
        public String RollNo { set; get; }
        public AdmissionQuota AdmissionQuota { set; get; }
        public bool IsBelnelixFeeReceived { set; get; }
        public bool IsActive { set; get; }
        public bool IsApproved { set; get; }
        /// <summary>
        /// ApprovalTime is a non-nullable DateTime and reads DateTime.MinValue until it is set.
        /// </summary>
        public DateTime ApprovalTime { set; get; }
        public Attendance Attendance { set; get; }
        public bool IsClassTeacher { set; get; }
        public bool IsSyllabusContentShow { set; get; }
        public bool IsPrimeMember { set; get; }
        public SchoolStaff SchoolStaff { set; get; }
        public String ResidenceArea { set; get; }
    }
}
