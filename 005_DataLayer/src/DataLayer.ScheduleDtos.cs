/*
 * Forwards create, read, update and delete calls for the reason, RFID card, role, salary type,
 * scale, schedule, sector, skill, statistic, audit and task-management DTO types to
 * GenericRepository. Each method makes one repository call and hands back its result. Reads come
 * in two shapes: GetAll turns the repository's sequence into a List with ToList, and Get fetches
 * one record by Guid. Insert, Update and Delete return the repository's bool unchanged. The
 * methods keep no state and call nothing else in this class, so they can be called in any order,
 * and any rule on ids, duplicates or missing records is whatever GenericRepository enforces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using DataLayer.Repositories;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region ReasonContingentDto

        /// <summary>
        /// The static type ReasonContingentDto of the argument decides which
        /// GenericRepository.Update the compiler binds to, so no type argument is written. The bool
        /// that comes back is returned as is, so what false means is decided by the repository, not
        /// here.
        /// </summary>
        public bool UpdateReasonContingentDto(ReasonContingentDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// A Guid alone names no entity type, so the type argument ReasonContingentDto is what
        /// picks the records searched. Writing another DTO type there would delete by the same id
        /// from that type's records instead.
        /// </summary>
        public bool DeleteReasonContingentDto(Guid id)
        {
            return GenericRepository.Delete<ReasonContingentDto>(id);
        }
        #endregion ReasonContingentDto
        #region ReasonDto

        /// <summary>
        /// ToList runs the repository's sequence at once, so all ReasonDto records are read before
        /// this returns. A read failure therefore throws inside this call rather than later, when
        /// the caller loops over the result.
        /// </summary>
        public List<ReasonDto> GetAllReasonDto()
        {
            // ToList keeps the sequence's order and adds no sorting or filtering. For example,
            // three records yielded as A, B, C come back as a List with Count 3 in that same
            // order.
            return GenericRepository.GetAll<ReasonDto>().ToList();
        }

        /// <summary>
        /// Looks up one ReasonDto by id and returns the repository's result with no null check. A
        /// caller asking for an unknown id gets whatever Get yields in that case.
        /// </summary>
        public ReasonDto GetReasonDto(Guid id)
        {
            return GenericRepository.Get<ReasonDto>(id);
        }

        /// <summary>
        /// Hands the new DTO to GenericRepository.Insert. No check for a null argument, a duplicate
        /// id or an empty field is made here, so those cases rest on the repository and the bool it
        /// returns.
        /// </summary>
        public bool AddReasonDto(ReasonDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Update and Insert have the same call shape, so the compiler cannot catch a DTO passed to
        /// the wrong one. Only the method chosen decides between adding and changing a record.
        /// </summary>
        public bool UpdateReasonDto(ReasonDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Only a bool comes back, so a caller cannot tell from this method alone whether false
        /// came from a missing id or from a failed delete.
        /// </summary>
        public bool DeleteReasonDto(Guid id)
        {
            return GenericRepository.Delete<ReasonDto>(id);
        }
        #endregion ReasonDto
        #region RfidCardDto

        /// <summary>
        /// The List is new on every call, built by ToList from the repository's sequence. Adding or
        /// removing items in it does not change that sequence or any list returned by an earlier
        /// call.
        /// </summary>
        public List<RfidCardDto> GetAllRfidCardDto()
        {
            return GenericRepository.GetAll<RfidCardDto>().ToList();
        }

        /// <summary>
        /// The type argument RfidCardDto must be the type stored under this id. Asking with another
        /// DTO type would search that type's records instead.
        /// </summary>
        public RfidCardDto GetRfidCardDto(Guid id)
        {
            return GenericRepository.Get<RfidCardDto>(id);
        }

        /// <summary>
        /// The card DTO goes to Insert exactly as passed. No id is generated or assigned here, so
        /// any id the DTO already holds is the one the repository receives.
        /// </summary>
        public bool AddRfidCardDto(RfidCardDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateRfidCardDto(RfidCardDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteRfidCardDto(Guid id)
        {
            return GenericRepository.Delete<RfidCardDto>(id);
        }
        #endregion RfidCardDto
        #region RoleDto

        /// <summary>
        /// Reads all roles in one call with no paging. The whole result is held in memory by
        /// ToList, so its size grows with the number of stored RoleDto records.
        /// </summary>
        public List<RoleDto> GetAllRoleDto()
        {
            return GenericRepository.GetAll<RoleDto>().ToList();
        }

        public RoleDto GetRoleDto(Guid id)
        {
            return GenericRepository.Get<RoleDto>(id);
        }

        /// <summary>
        /// Returns the repository's Insert result directly. Nothing is logged or retried here, so a
        /// false result reaches the caller once and is not acted on in this class.
        /// </summary>
        public bool AddRoleDto(RoleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateRoleDto(RoleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// RoleDto is the only input that selects the record kind, so copying this method for a new
        /// type means changing that type argument as well as the method name.
        /// </summary>
        public bool DeleteRoleDto(Guid id)
        {
            return GenericRepository.Delete<RoleDto>(id);
        }
        #endregion RoleDto
        #region SalaryTypeDto

        /// <summary>
        /// Same GetAll-then-ToList shape as the other regions. If GenericRepository.GetAll returned
        /// null, ToList would throw ArgumentNullException instead of returning an empty list.
        /// </summary>
        public List<SalaryTypeDto> GetAllSalaryTypeDto()
        {
            return GenericRepository.GetAll<SalaryTypeDto>().ToList();
        }

        public SalaryTypeDto GetSalaryTypeDto(Guid id)
        {
            return GenericRepository.Get<SalaryTypeDto>(id);
        }

        public bool AddSalaryTypeDto(SalaryTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Update receives the caller's DTO object itself, not a copy made here. Any change the
        /// repository makes to that object is visible to the caller afterwards.
        /// </summary>
        public bool UpdateSalaryTypeDto(SalaryTypeDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSalaryTypeDto(Guid id)
        {
            return GenericRepository.Delete<SalaryTypeDto>(id);
        }
        #endregion SalaryTypeDto
        #region ScaleDto

        /// <summary>
        /// An empty store gives an empty List with Count 0, never an exception from ToList, as long
        /// as the repository yields an empty sequence.
        /// </summary>
        public List<ScaleDto> GetAllScaleDto()
        {
            return GenericRepository.GetAll<ScaleDto>().ToList();
        }

        /// <summary>
        /// The Guid is passed on as given, with no format or range check here, because a Guid value
        /// is always well-formed once it exists.
        /// </summary>
        public ScaleDto GetScaleDto(Guid id)
        {
            return GenericRepository.Get<ScaleDto>(id);
        }

        public bool AddScaleDto(ScaleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScaleDto(ScaleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// The result depends only on the id and the type argument ScaleDto. No other state in this
        /// class affects which record is targeted.
        /// </summary>
        public bool DeleteScaleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleDto>(id);
        }
        #endregion ScaleDto
        #region ScaleRuleDto

        public List<ScaleRuleDto> GetAllScaleRuleDto()
        {
            return GenericRepository.GetAll<ScaleRuleDto>().ToList();
        }

        /// <summary>
        /// Single-record read for ScaleRuleDto. The lookup runs entirely inside
        /// GenericRepository.Get, with no caching in this class, so each call goes back to the
        /// repository.
        /// </summary>
        public ScaleRuleDto GetScaleRuleDto(Guid id)
        {
            return GenericRepository.Get<ScaleRuleDto>(id);
        }

        public bool AddScaleRuleDto(ScaleRuleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Binding is by the argument's static type ScaleRuleDto. A variable of a base or interface
        /// type would have to be cast to ScaleRuleDto before it could be passed here.
        /// </summary>
        public bool UpdateScaleRuleDto(ScaleRuleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScaleRuleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleRuleDto>(id);
        }
        #endregion ScaleRuleDto
        #region ScaleServiceDto

        /// <summary>
        /// Each call starts a fresh read. Two calls in a row give two separate lists that can
        /// differ if the store changed in between.
        /// </summary>
        public List<ScaleServiceDto> GetAllScaleServiceDto()
        {
            return GenericRepository.GetAll<ScaleServiceDto>().ToList();
        }

        public ScaleServiceDto GetScaleServiceDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceDto>(id);
        }

        /// <summary>
        /// The bool from Insert is the only outcome reported. No created id or stored object is
        /// returned, so a caller needing the saved id must take it from the DTO it passed.
        /// </summary>
        public bool AddScaleServiceDto(ScaleServiceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScaleServiceDto(ScaleServiceDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScaleServiceDto(Guid id)
        {
            return GenericRepository.Delete<ScaleServiceDto>(id);
        }
        #endregion ScaleServiceDto
        #region ScaleServiceRuleDto

        /// <summary>
        /// ToList makes sure the read has finished before this method returns, so no open
        /// enumeration of the repository is left behind with the caller.
        /// </summary>
        public List<ScaleServiceRuleDto> GetAllScaleServiceRuleDto()
        {
            return GenericRepository.GetAll<ScaleServiceRuleDto>().ToList();
        }

        public ScaleServiceRuleDto GetScaleServiceRuleDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceRuleDto>(id);
        }

        public bool AddScaleServiceRuleDto(ScaleServiceRuleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScaleServiceRuleDto(ScaleServiceRuleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Deleting by id with the type argument ScaleServiceRuleDto leaves records of the other
        /// scale types untouched, because each Delete call names one type only.
        /// </summary>
        public bool DeleteScaleServiceRuleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleServiceRuleDto>(id);
        }
        #endregion ScaleServiceRuleDto
        #region ScaleServiceScheduleDto

        /// <summary>
        /// Works like the other GetAll methods. Its result order is the repository's order, since
        /// nothing here sorts by any field of ScaleServiceScheduleDto.
        /// </summary>
        public List<ScaleServiceScheduleDto> GetAllScaleServiceScheduleDto()
        {
            return GenericRepository.GetAll<ScaleServiceScheduleDto>().ToList();
        }

        public ScaleServiceScheduleDto GetScaleServiceScheduleDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceScheduleDto>(id);
        }

        public bool AddScaleServiceScheduleDto(ScaleServiceScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// No concurrency check is made here before Update. Two callers updating the same record
        /// just make two repository calls in the order they arrive.
        /// </summary>
        public bool UpdateScaleServiceScheduleDto(ScaleServiceScheduleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScaleServiceScheduleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleServiceScheduleDto>(id);
        }
        #endregion ScaleServiceScheduleDto
        #region ScheduleBreakDto

        /// <summary>
        /// Break records are all returned together, not filtered by schedule. A caller wanting one
        /// schedule's breaks must filter the List itself.
        /// </summary>
        public List<ScheduleBreakDto> GetAllScheduleBreakDto()
        {
            return GenericRepository.GetAll<ScheduleBreakDto>().ToList();
        }

        public ScheduleBreakDto GetScheduleBreakDto(Guid id)
        {
            return GenericRepository.Get<ScheduleBreakDto>(id);
        }

        public bool AddScheduleBreakDto(ScheduleBreakDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Passes the break DTO to Update unchanged. No field is set, trimmed or defaulted in this
        /// method before the call.
        /// </summary>
        public bool UpdateScheduleBreakDto(ScheduleBreakDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleBreakDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleBreakDto>(id);
        }
        #endregion ScheduleBreakDto
        #region ScheduleChangeDto

        public List<ScheduleChangeDto> GetAllScheduleChangeDto()
        {
            return GenericRepository.GetAll<ScheduleChangeDto>().ToList();
        }

        /// <summary>
        /// Returns one ScheduleChangeDto or whatever the repository gives for an unknown id. The
        /// method adds no exception of its own in either case.
        /// </summary>
        public ScheduleChangeDto GetScheduleChangeDto(Guid id)
        {
            return GenericRepository.Get<ScheduleChangeDto>(id);
        }

        public bool AddScheduleChangeDto(ScheduleChangeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// The same DTO instance may be passed to Update several times. Each call is forwarded
        /// separately, with no tracking here of whether it changed.
        /// </summary>
        public bool UpdateScheduleChangeDto(ScheduleChangeDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleChangeDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleChangeDto>(id);
        }
        #endregion ScheduleChangeDto
        #region ScheduleChangesRequestDto

        /// <summary>
        /// Change requests come back as a List in repository order. Nothing here separates open
        /// requests from handled ones.
        /// </summary>
        public List<ScheduleChangesRequestDto> GetAllScheduleChangesRequestDto()
        {
            return GenericRepository.GetAll<ScheduleChangesRequestDto>().ToList();
        }

        public ScheduleChangesRequestDto GetScheduleChangesRequestDto(Guid id)
        {
            return GenericRepository.Get<ScheduleChangesRequestDto>(id);
        }

        public bool AddScheduleChangesRequestDto(ScheduleChangesRequestDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleChangesRequestDto(ScheduleChangesRequestDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// The type argument ScheduleChangesRequestDto chooses the record kind. Note the plural
        /// Changes in this name, unlike ScheduleChangeDto above, which is a separate type.
        /// </summary>
        public bool DeleteScheduleChangesRequestDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleChangesRequestDto>(id);
        }
        #endregion ScheduleChangesRequestDto
        #region ScheduleDepartmentDto

        public List<ScheduleDepartmentDto> GetAllScheduleDepartmentDto()
        {
            return GenericRepository.GetAll<ScheduleDepartmentDto>().ToList();
        }

        /// <summary>
        /// Fetches one department link by Guid. The type argument ScheduleDepartmentDto must match,
        /// or a different record kind is searched.
        /// </summary>
        public ScheduleDepartmentDto GetScheduleDepartmentDto(Guid id)
        {
            return GenericRepository.Get<ScheduleDepartmentDto>(id);
        }

        /// <summary>
        /// Insert is called once per DTO. Adding several records means several calls, each with its
        /// own bool, and no batching is done here.
        /// </summary>
        public bool AddScheduleDepartmentDto(ScheduleDepartmentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleDepartmentDto(ScheduleDepartmentDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleDepartmentDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleDepartmentDto>(id);
        }
        #endregion ScheduleDepartmentDto
        #region ScheduleDto

        /// <summary>
        /// Loads every ScheduleDto into memory at once. Callers that need only a few schedules
        /// still pay for the full read, since no filter parameter exists here.
        /// </summary>
        public List<ScheduleDto> GetAllScheduleDto()
        {
            return GenericRepository.GetAll<ScheduleDto>().ToList();
        }

        public ScheduleDto GetScheduleDto(Guid id)
        {
            return GenericRepository.Get<ScheduleDto>(id);
        }

        public bool AddScheduleDto(ScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Forwards the schedule DTO to Update. Related breaks, changes or sequences are separate
        /// DTO types with their own Update methods and are not touched by this call.
        /// </summary>
        public bool UpdateScheduleDto(ScheduleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Deletes one ScheduleDto by id. Records of the other schedule types have their own Delete
        /// methods, and this method does not call them.
        /// </summary>
        public bool DeleteScheduleDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleDto>(id);
        }
        #endregion ScheduleDto
        #region ScheduleSequenceDto

        public List<ScheduleSequenceDto> GetAllScheduleSequenceDto()
        {
            return GenericRepository.GetAll<ScheduleSequenceDto>().ToList();
        }

        /// <summary>
        /// Single read keyed by Guid. ScheduleSequenceDto is given explicitly because the id alone
        /// cannot say which record kind to read.
        /// </summary>
        public ScheduleSequenceDto GetScheduleSequenceDto(Guid id)
        {
            return GenericRepository.Get<ScheduleSequenceDto>(id);
        }

        public bool AddScheduleSequenceDto(ScheduleSequenceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Returns the repository's bool unchanged, so success and failure reporting for sequences
        /// matches every other DTO type in this class.
        /// </summary>
        public bool UpdateScheduleSequenceDto(ScheduleSequenceDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleSequenceDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleSequenceDto>(id);
        }
        #endregion ScheduleSequenceDto
        #region SchoolScheduleDto

        /// <summary>
        /// A List built by ToList from the repository's SchoolScheduleDto sequence. The caller may
        /// sort or filter it freely without affecting stored data.
        /// </summary>
        public List<SchoolScheduleDto> GetAllSchoolScheduleDto()
        {
            return GenericRepository.GetAll<SchoolScheduleDto>().ToList();
        }

        public SchoolScheduleDto GetSchoolScheduleDto(Guid id)
        {
            return GenericRepository.Get<SchoolScheduleDto>(id);
        }

        public bool AddSchoolScheduleDto(SchoolScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// No validation of the school schedule happens here. Any rule on its fields must live in
        /// the repository or in the caller.
        /// </summary>
        public bool UpdateSchoolScheduleDto(SchoolScheduleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSchoolScheduleDto(Guid id)
        {
            return GenericRepository.Delete<SchoolScheduleDto>(id);
        }
        #endregion SchoolScheduleDto
        #region SchoolScheduleScaleDto

        public List<SchoolScheduleScaleDto> GetAllSchoolScheduleScaleDto()
        {
            return GenericRepository.GetAll<SchoolScheduleScaleDto>().ToList();
        }

        /// <summary>
        /// Get with the type argument SchoolScheduleScaleDto reads one record of that type only,
        /// even if another DTO type happens to store a record under the same Guid.
        /// </summary>
        public SchoolScheduleScaleDto GetSchoolScheduleScaleDto(Guid id)
        {
            return GenericRepository.Get<SchoolScheduleScaleDto>(id);
        }

        public bool AddSchoolScheduleScaleDto(SchoolScheduleScaleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSchoolScheduleScaleDto(SchoolScheduleScaleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Delete is bound by the type argument, not by the method name. The name and the type
        /// argument must both say SchoolScheduleScaleDto for the method to act on that type.
        /// </summary>
        public bool DeleteSchoolScheduleScaleDto(Guid id)
        {
            return GenericRepository.Delete<SchoolScheduleScaleDto>(id);
        }
        #endregion SchoolScheduleScaleDto
        #region SectorDependentDto

        /// <summary>
        /// All SectorDependentDto records are returned unfiltered. The relation between sectors and
        /// dependents is not resolved here, only the stored records.
        /// </summary>
        public List<SectorDependentDto> GetAllSectorDependentDto()
        {
            return GenericRepository.GetAll<SectorDependentDto>().ToList();
        }

        public SectorDependentDto GetSectorDependentDto(Guid id)
        {
            return GenericRepository.Get<SectorDependentDto>(id);
        }

        public bool AddSectorDependentDto(SectorDependentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Update for SectorDependentDto binds on the argument's static type, like the other Update
        /// methods in this class.
        /// </summary>
        public bool UpdateSectorDependentDto(SectorDependentDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSectorDependentDto(Guid id)
        {
            return GenericRepository.Delete<SectorDependentDto>(id);
        }
        #endregion SectorDependentDto
        #region SectorDto

        /// <summary>
        /// Reads all sectors through GetAll and ToList. The list's Count equals the number of
        /// records the repository yields, with none dropped or added here.
        /// </summary>
        public List<SectorDto> GetAllSectorDto()
        {
            return GenericRepository.GetAll<SectorDto>().ToList();
        }

        public SectorDto GetSectorDto(Guid id)
        {
            return GenericRepository.Get<SectorDto>(id);
        }

        public bool AddSectorDto(SectorDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSectorDto(SectorDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Deleting a sector here calls only Delete with the type argument SectorDto. Sector
        /// machines and dependents are separate types with their own Delete methods.
        /// </summary>
        public bool DeleteSectorDto(Guid id)
        {
            return GenericRepository.Delete<SectorDto>(id);
        }
        #endregion SectorDto
        #region SectorMachineDto

        public List<SectorMachineDto> GetAllSectorMachineDto()
        {
            return GenericRepository.GetAll<SectorMachineDto>().ToList();
        }

        /// <summary>
        /// Looks up one SectorMachineDto by Guid and returns it without mapping, so the caller gets
        /// the same type the repository produced.
        /// </summary>
        public SectorMachineDto GetSectorMachineDto(Guid id)
        {
            return GenericRepository.Get<SectorMachineDto>(id);
        }

        /// <summary>
        /// The machine-in-sector DTO is inserted as passed. No link to an existing sector is
        /// checked before the call.
        /// </summary>
        public bool AddSectorMachineDto(SectorMachineDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSectorMachineDto(SectorMachineDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSectorMachineDto(Guid id)
        {
            return GenericRepository.Delete<SectorMachineDto>(id);
        }
        #endregion SectorMachineDto
        #region SkillDto

        /// <summary>
        /// Returns every SkillDto in repository order. Calling it twice gives two independent
        /// lists.
        /// </summary>
        public List<SkillDto> GetAllSkillDto()
        {
            return GenericRepository.GetAll<SkillDto>().ToList();
        }

        public SkillDto GetSkillDto(Guid id)
        {
            return GenericRepository.Get<SkillDto>(id);
        }

        public bool AddSkillDto(SkillDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSkillDto(SkillDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// The id goes to Delete with the type argument SkillDto, and the repository's bool is
        /// returned directly to the caller.
        /// </summary>
        public bool DeleteSkillDto(Guid id)
        {
            return GenericRepository.Delete<SkillDto>(id);
        }
        #endregion SkillDto
        #region SsElementDto

        /// <summary>
        /// SsElementDto is read in full through ToList. Its name is used here exactly as the type
        /// is declared.
        /// </summary>
        public List<SsElementDto> GetAllSsElementDto()
        {
            return GenericRepository.GetAll<SsElementDto>().ToList();
        }

        public SsElementDto GetSsElementDto(Guid id)
        {
            return GenericRepository.Get<SsElementDto>(id);
        }

        public bool AddSsElementDto(SsElementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Update for SsElementDto is forwarded without any field changes, and the outcome is the
        /// repository's bool.
        /// </summary>
        public bool UpdateSsElementDto(SsElementDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSsElementDto(Guid id)
        {
            return GenericRepository.Delete<SsElementDto>(id);
        }
        #endregion SsElementDto
        #region StatisticDto

        /// <summary>
        /// Statistic records are returned all at once. Nothing is computed or aggregated here,
        /// since the method only reads stored records.
        /// </summary>
        public List<StatisticDto> GetAllStatisticDto()
        {
            return GenericRepository.GetAll<StatisticDto>().ToList();
        }

        public StatisticDto GetStatisticDto(Guid id)
        {
            return GenericRepository.Get<StatisticDto>(id);
        }

        public bool AddStatisticDto(StatisticDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Stored statistics change only through this call or the Add and Delete methods beside it.
        /// No value in the DTO is recalculated before Update.
        /// </summary>
        public bool UpdateStatisticDto(StatisticDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteStatisticDto(Guid id)
        {
            return GenericRepository.Delete<StatisticDto>(id);
        }
        #endregion StatisticDto
        #region SystemAuditDto

        public List<SystemAuditDto> GetAllSystemAuditDto()
        {
            return GenericRepository.GetAll<SystemAuditDto>().ToList();
        }

        /// <summary>
        /// Reads one audit record by id. The audit entry is returned as stored, with no mapping or
        /// formatting added.
        /// </summary>
        public SystemAuditDto GetSystemAuditDto(Guid id)
        {
            return GenericRepository.Get<SystemAuditDto>(id);
        }

        /// <summary>
        /// Inserting an audit record is a plain repository insert. No time or user is stamped onto
        /// the DTO in this method.
        /// </summary>
        public bool AddSystemAuditDto(SystemAuditDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSystemAuditDto(SystemAuditDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteSystemAuditDto(Guid id)
        {
            return GenericRepository.Delete<SystemAuditDto>(id);
        }
        #endregion SystemAuditDto
        #region SystemAuditTypeDto

        /// <summary>
        /// Audit type records are listed in full. This method does not join them to SystemAuditDto
        /// records.
        /// </summary>
        public List<SystemAuditTypeDto> GetAllSystemAuditTypeDto()
        {
            return GenericRepository.GetAll<SystemAuditTypeDto>().ToList();
        }

        public SystemAuditTypeDto GetSystemAuditTypeDto(Guid id)
        {
            return GenericRepository.Get<SystemAuditTypeDto>(id);
        }

        public bool AddSystemAuditTypeDto(SystemAuditTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSystemAuditTypeDto(SystemAuditTypeDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// The type argument SystemAuditTypeDto targets audit types, not audit entries. Swapping it
        /// for SystemAuditDto would delete from the other set.
        /// </summary>
        public bool DeleteSystemAuditTypeDto(Guid id)
        {
            return GenericRepository.Delete<SystemAuditTypeDto>(id);
        }
        #endregion SystemAuditTypeDto
        #region TaskManagementDto

        public List<TaskManagementDto> GetAllTaskManagementDto()
        {
            return GenericRepository.GetAll<TaskManagementDto>().ToList();
        }

        /// <summary>
        /// One TaskManagementDto by Guid. Its movements and profiles are separate DTO types that
        /// this call does not load.
        /// </summary>
        public TaskManagementDto GetTaskManagementDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementDto>(id);
        }

        /// <summary>
        /// Insert receives the task DTO unchanged. Its related movement records must be added
        /// through their own Add methods.
        /// </summary>
        public bool AddTaskManagementDto(TaskManagementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementDto(TaskManagementDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementDto>(id);
        }
        #endregion TaskManagementDto
        #region TaskManagementEmployeeOrMachineMovementDto

        /// <summary>
        /// Lists every TaskManagementEmployeeOrMachineMovementDto. Employee and machine movements
        /// come back in one List, because the type covers both.
        /// </summary>
        public List<TaskManagementEmployeeOrMachineMovementDto> GetAllTaskManagementEmployeeOrMachineMovementDto()
        {
            return GenericRepository.GetAll<TaskManagementEmployeeOrMachineMovementDto>().ToList();
        }

        public TaskManagementEmployeeOrMachineMovementDto GetTaskManagementEmployeeOrMachineMovementDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementEmployeeOrMachineMovementDto>(id);
        }

        public bool AddTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto dto)
        {
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Delete with this long type argument targets only that movement type, and
        /// TaskManagementMovimentDto records are left alone.
        /// </summary>
        public bool DeleteTaskManagementEmployeeOrMachineMovementDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementEmployeeOrMachineMovementDto>(id);
        }
        #endregion TaskManagementEmployeeOrMachineMovementDto
        #region TaskManagementMovimentDto

        public List<TaskManagementMovimentDto> GetAllTaskManagementMovimentDto()
        {
            return GenericRepository.GetAll<TaskManagementMovimentDto>().ToList();
        }

        /// <summary>
        /// Reads one TaskManagementMovimentDto. The spelling Moviment is the type's own name and
        /// must be kept when calling it.
        /// </summary>
        public TaskManagementMovimentDto GetTaskManagementMovimentDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementMovimentDto>(id);
        }

        public bool AddTaskManagementMovimentDto(TaskManagementMovimentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Forwards the movement DTO to Update and returns its bool, with no checks before or after
        /// the call.
        /// </summary>
        public bool UpdateTaskManagementMovimentDto(TaskManagementMovimentDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementMovimentDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementMovimentDto>(id);
        }
        #endregion TaskManagementMovimentDto
        #region TaskManagementProfileDto

        /// <summary>
        /// Reads all task management profiles into a List with the same GetAll and ToList pattern
        /// as every other read in this class.
        /// </summary>
        public List<TaskManagementProfileDto> GetAllTaskManagementProfileDto()
        {
            // The ToList call fixes the profile list before return, so later changes in the
            // repository are not seen in this List.
            return GenericRepository.GetAll<TaskManagementProfileDto>().ToList();
        }
        #endregion TaskManagementProfileDto
    }
}
