/*
 * Gives typed create, read, update and delete access to many DTO types by forwarding each call to
 * GenericRepository, which is the only state these methods share. Each type gets up to five
 * wrappers: GetAll copies every record into a List, Get fetches one record by its Guid, Add and
 * Update pass the DTO object as it is, and Delete sends only the Guid with the DTO type written as
 * the type argument. Nothing here validates input, catches exceptions or needs calls in a set
 * order, so results and errors come straight from the repository.
 */
using Dapper;
using DataLayer.Repositories;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Add returns only the repository's bool and not the stored object, so a caller that needs
        /// the saved record must read it again through a getter.
        /// </summary>
        public bool AddEmployeeFingerPrintDto(EmployeeFingerPrintDto dto)
        {
            // No type argument is written here, unlike Delete. The DTO instance passed in is what
            // tells the repository what to write.
            return GenericRepository.Insert(dto);
        }

        /// <summary>
        /// Nothing here checks that the record already exists. Choosing between Add and Update is
        /// left entirely to the caller.
        /// </summary>
        public bool UpdateEmployeeFingerPrintDto(EmployeeFingerPrintDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeFingerPrintDto(Guid id)
        {
            // Delete needs the explicit type argument because a Guid alone names no type. A copied
            // Delete line whose type argument is not changed still compiles and targets the old
            // type.
            return GenericRepository.Delete<EmployeeFingerPrintDto>(id);
        }

        /// <summary>
        /// There is no filter or paging in this method, so every record of the type is loaded
        /// before the caller can narrow the set.
        /// </summary>
        public List<EmployeeMonthBalanceDto> GetAllEmployeeMonthBalanceDto()
        {
            // ToList runs the repository query inside this call and always builds a new List.
            // Three stored records give Count 3, an empty result gives Count 0, and changing the
            // list affects no later call.
            return GenericRepository.GetAll<EmployeeMonthBalanceDto>().ToList();
        }

        /// <summary>
        /// The id is a Guid here, while the schedule and movement wrappers of this same partial
        /// class take ids as strings. Callers moving between the two groups must convert the id.
        /// </summary>
        public EmployeeMonthBalanceDto GetEmployeeMonthBalanceDto(Guid id)
        {
            return GenericRepository.Get<EmployeeMonthBalanceDto>(id);
        }

        public bool AddEmployeeMonthBalanceDto(EmployeeMonthBalanceDto dto)
        {
            // The bool from Insert is returned unchanged. No try or catch sits here, so an
            // exception thrown by the repository reaches the caller instead of turning into false.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeMonthBalanceDto(EmployeeMonthBalanceDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeMonthBalanceDto(Guid id)
        {
            // Only the key is needed to delete, so a caller can remove a balance record without
            // loading it first.
            return GenericRepository.Delete<EmployeeMonthBalanceDto>(id);
        }

        public List<EmployeeNotAllowVacationDto> GetAllEmployeeNotAllowVacationDto()
        {
            // These getters return typed DTO lists, while many other wrappers in this partial
            // class return a DataTable whose columns are read by name.
            return GenericRepository.GetAll<EmployeeNotAllowVacationDto>().ToList();
        }

        public EmployeeNotAllowVacationDto GetEmployeeNotAllowVacationDto(Guid id)
        {
            // A single object is returned, not a list, so the caller reads the fields of one
            // record directly.
            return GenericRepository.Get<EmployeeNotAllowVacationDto>(id);
        }

        public bool AddEmployeeNotAllowVacationDto(EmployeeNotAllowVacationDto dto)
        {
            // The dto argument is not checked for null here. Whatever Insert does with a null
            // value is what the caller gets.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeNotAllowVacationDto(EmployeeNotAllowVacationDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeNotAllowVacationDto(Guid id)
        {
            // As with every Delete in this group, the generic argument must name the same DTO type
            // as the method name, or the call acts on another type's records.
            return GenericRepository.Delete<EmployeeNotAllowVacationDto>(id);
        }

        public List<EmployeeOperationalSkillDto> GetAllEmployeeOperationalSkillDto()
        {
            // The list is built in full before this method returns, so later changes to stored
            // skills do not appear in a list the caller already holds.
            return GenericRepository.GetAll<EmployeeOperationalSkillDto>().ToList();
        }

        public EmployeeOperationalSkillDto GetEmployeeOperationalSkillDto(Guid id)
        {
            return GenericRepository.Get<EmployeeOperationalSkillDto>(id);
        }

        public bool AddEmployeeOperationalSkillDto(EmployeeOperationalSkillDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeOperationalSkillDto(EmployeeOperationalSkillDto dto)
        {
            // Update returns a bool, while the schedule and device wrappers elsewhere in this
            // class return an int count. Code that checks results must treat the two kinds
            // differently.
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeOperationalSkillDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeOperationalSkillDto>(id);
        }

        public List<EmployeeParametersDto> GetAllEmployeeParametersDto()
        {
            // Loading all parameter records at once means every later lookup on the result happens
            // in memory, with no further repository calls.
            return GenericRepository.GetAll<EmployeeParametersDto>().ToList();
        }

        public EmployeeParametersDto GetEmployeeParametersDto(Guid id)
        {
            return GenericRepository.Get<EmployeeParametersDto>(id);
        }

        public bool AddEmployeeParametersDto(EmployeeParametersDto dto)
        {
            // No field of the parameters object is validated or defaulted here, so the values the
            // caller sets are the values handed to Insert.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeParametersDto(EmployeeParametersDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeParametersDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeParametersDto>(id);
        }

        public List<EmployeePictureDto> GetAllEmployeePictureDto()
        {
            // Every picture record of the type is copied into the list, so a store with many large
            // records yields one list that holds all of them.
            return GenericRepository.GetAll<EmployeePictureDto>().ToList();
        }

        public EmployeePictureDto GetEmployeePictureDto(Guid id)
        {
            // One picture record is fetched by its key, so callers that need a single image can
            // avoid loading the whole set through GetAll.
            return GenericRepository.Get<EmployeePictureDto>(id);
        }

        public bool AddEmployeePictureDto(EmployeePictureDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeePictureDto(EmployeePictureDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeePictureDto(Guid id)
        {
            // Deleting by Guid means the caller needs only the key of the picture, not the loaded
            // DTO.
            return GenericRepository.Delete<EmployeePictureDto>(id);
        }

        public List<EmployeeProfileDto> GetAllEmployeeProfileDto()
        {
            return GenericRepository.GetAll<EmployeeProfileDto>().ToList();
        }

        public EmployeeProfileDto GetEmployeeProfileDto(Guid id)
        {
            return GenericRepository.Get<EmployeeProfileDto>(id);
        }

        public bool AddEmployeeProfileDto(EmployeeProfileDto dto)
        {
            // Adding a new DTO type to this layer follows the same pattern: five short wrappers,
            // with the new type named in the GetAll, Get and Delete type arguments.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeProfileDto(EmployeeProfileDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeProfileDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeProfileDto>(id);
        }

        public List<EmployeeProofOfLifeDto> GetAllEmployeeProofOfLifeDto()
        {
            // Each call to GetAll makes a fresh repository call and a fresh list. Two calls in a
            // row give two separate lists even when the data has not changed.
            return GenericRepository.GetAll<EmployeeProofOfLifeDto>().ToList();
        }

        public EmployeeProofOfLifeDto GetEmployeeProofOfLifeDto(Guid id)
        {
            return GenericRepository.Get<EmployeeProofOfLifeDto>(id);
        }

        public bool AddEmployeeProofOfLifeDto(EmployeeProofOfLifeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeProofOfLifeDto(EmployeeProofOfLifeDto dto)
        {
            // The whole dto object is passed to Update, so every field the repository writes comes
            // from this one instance as the caller filled it.
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeProofOfLifeDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeProofOfLifeDto>(id);
        }

        public List<EmployeeRfidCardDto> GetAllEmployeeRfidCardDto()
        {
            // Card records come back as typed DTOs, so callers read card fields as properties
            // rather than as DataTable columns.
            return GenericRepository.GetAll<EmployeeRfidCardDto>().ToList();
        }

        public EmployeeRfidCardDto GetEmployeeRfidCardDto(Guid id)
        {
            return GenericRepository.Get<EmployeeRfidCardDto>(id);
        }

        public bool AddEmployeeRfidCardDto(EmployeeRfidCardDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeRfidCardDto(EmployeeRfidCardDto dto)
        {
            // The Update result is passed on as it is. This method adds no retry and no logging
            // around the repository call.
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeRfidCardDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeRfidCardDto>(id);
        }

        public List<EmployeeSalaryDto> GetAllEmployeeSalaryDto()
        {
            // Salary records are returned in full, with no filter by employee here. Any selection
            // for one employee happens in the caller after loading.
            return GenericRepository.GetAll<EmployeeSalaryDto>().ToList();
        }

        public EmployeeSalaryDto GetEmployeeSalaryDto(Guid id)
        {
            return GenericRepository.Get<EmployeeSalaryDto>(id);
        }

        public bool AddEmployeeSalaryDto(EmployeeSalaryDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeSalaryDto(EmployeeSalaryDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeSalaryDto(Guid id)
        {
            // A Delete whose type argument is changed to another DTO type would still compile with
            // this same Guid, so the type argument is the only thing that ties this call to salary
            // records.
            return GenericRepository.Delete<EmployeeSalaryDto>(id);
        }

        public List<EmployeeScaleServiceDto> GetAllEmployeeScaleServiceDto()
        {
            // Rosters read here as DTOs are separate from the scale-service DataTable wrappers in
            // this class, which go through dbEmployees instead of GenericRepository.
            return GenericRepository.GetAll<EmployeeScaleServiceDto>().ToList();
        }

        public EmployeeScaleServiceDto GetEmployeeScaleServiceDto(Guid id)
        {
            return GenericRepository.Get<EmployeeScaleServiceDto>(id);
        }

        public bool AddEmployeeScaleServiceDto(EmployeeScaleServiceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeScaleServiceDto(EmployeeScaleServiceDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeScaleServiceDto(Guid id)
        {
            // The call is synchronous, so it returns only after the repository has finished the
            // delete.
            return GenericRepository.Delete<EmployeeScaleServiceDto>(id);
        }

        public List<EmployeeSkillDto> GetAllEmployeeSkillDto()
        {
            // The result is a List, so the caller can use Count and indexing without enumerating
            // the records again.
            return GenericRepository.GetAll<EmployeeSkillDto>().ToList();
        }

        public EmployeeSkillDto GetEmployeeSkillDto(Guid id)
        {
            return GenericRepository.Get<EmployeeSkillDto>(id);
        }

        public bool AddEmployeeSkillDto(EmployeeSkillDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeSkillDto(EmployeeSkillDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeSkillDto(Guid id)
        {
            // Removing one superior link by id leaves the employee's other superior records
            // untouched, because only this key is passed on.
            return GenericRepository.Delete<EmployeeSkillDto>(id);
        }

        public List<EmployeeSuperiorDto> GetAllEmployeeSuperiorDto()
        {
            return GenericRepository.GetAll<EmployeeSuperiorDto>().ToList();
        }

        public EmployeeSuperiorDto GetEmployeeSuperiorDto(Guid id)
        {
            return GenericRepository.Get<EmployeeSuperiorDto>(id);
        }

        public bool AddEmployeeSuperiorDto(EmployeeSuperiorDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeSuperiorDto(EmployeeSuperiorDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeSuperiorDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeSuperiorDto>(id);
        }

        public List<EmployeeTaskManagementDto> GetAllEmployeeTaskManagementDto()
        {
            // Task records are copied into memory in one call, so a caller that loops over them
            // makes no further repository requests.
            return GenericRepository.GetAll<EmployeeTaskManagementDto>().ToList();
        }

        public EmployeeTaskManagementDto GetEmployeeTaskManagementDto(Guid id)
        {
            return GenericRepository.Get<EmployeeTaskManagementDto>(id);
        }

        public bool AddEmployeeTaskManagementDto(EmployeeTaskManagementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeTaskManagementDto(EmployeeTaskManagementDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeTaskManagementDto(Guid id)
        {
            // Delete reports success only through its bool. The caller must check it, because a
            // false value does not raise an exception here.
            return GenericRepository.Delete<EmployeeTaskManagementDto>(id);
        }

        public List<EmployeeTypeExtraHourDto> GetAllEmployeeTypeExtraHourDto()
        {
            return GenericRepository.GetAll<EmployeeTypeExtraHourDto>().ToList();
        }

        public EmployeeTypeExtraHourDto GetEmployeeTypeExtraHourDto(Guid id)
        {
            return GenericRepository.Get<EmployeeTypeExtraHourDto>(id);
        }

        public bool AddEmployeeTypeExtraHourDto(EmployeeTypeExtraHourDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeTypeExtraHourDto(EmployeeTypeExtraHourDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeTypeExtraHourDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeTypeExtraHourDto>(id);
        }

        public List<EmployeeWarningDto> GetAllEmployeeWarningDto()
        {
            // Each getter in this group wraps GetAll in the same way, so the order of the list is
            // whatever order the repository yields.
            return GenericRepository.GetAll<EmployeeWarningDto>().ToList();
        }

        public EmployeeWarningDto GetEmployeeWarningDto(Guid id)
        {
            return GenericRepository.Get<EmployeeWarningDto>(id);
        }

        public bool AddEmployeeWarningDto(EmployeeWarningDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeWarningDto(EmployeeWarningDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeWarningDto(Guid id)
        {
            // The Guid passed here is handed to the repository as it is, with no check for an
            // empty value.
            return GenericRepository.Delete<EmployeeWarningDto>(id);
        }

        public List<EmployeeZoneDto> GetAllEmployeeZoneDto()
        {
            return GenericRepository.GetAll<EmployeeZoneDto>().ToList();
        }

        public EmployeeZoneDto GetEmployeeZoneDto(Guid id)
        {
            return GenericRepository.Get<EmployeeZoneDto>(id);
        }

        public bool AddEmployeeZoneDto(EmployeeZoneDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeZoneDto(EmployeeZoneDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeZoneDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeZoneDto>(id);
        }

        public List<ExceptionDto> GetAllExceptionDto()
        {
            // Exception records read here are typed DTOs and separate from the exception wrappers
            // that return the first table of a DataSet through dbMoviments.
            return GenericRepository.GetAll<ExceptionDto>().ToList();
        }

        public ExceptionDto GetExceptionDto(Guid id)
        {
            return GenericRepository.Get<ExceptionDto>(id);
        }

        public bool AddExceptionDto(ExceptionDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateExceptionDto(ExceptionDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteExceptionDto(Guid id)
        {
            // Like the other deletes in this group, this forwards the key once and does not look
            // up the record beforehand.
            return GenericRepository.Delete<ExceptionDto>(id);
        }

        public List<ExceptionTypeDto> GetAllExceptionTypeDto()
        {
            return GenericRepository.GetAll<ExceptionTypeDto>().ToList();
        }

        public ExceptionTypeDto GetExceptionTypeDto(Guid id)
        {
            return GenericRepository.Get<ExceptionTypeDto>(id);
        }

        public bool AddExceptionTypeDto(ExceptionTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateExceptionTypeDto(ExceptionTypeDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteExceptionTypeDto(Guid id)
        {
            return GenericRepository.Delete<ExceptionTypeDto>(id);
        }

        public List<ExtraHourDto> GetAllExtraHourDto()
        {
            // Extra hour records come back as typed objects, while AddExtraHours elsewhere in this
            // class takes the quantity as a string and writes through dbSchedules.
            return GenericRepository.GetAll<ExtraHourDto>().ToList();
        }

        public ExtraHourDto GetExtraHourDto(Guid id)
        {
            return GenericRepository.Get<ExtraHourDto>(id);
        }

        public bool AddExtraHourDto(ExtraHourDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateExtraHourDto(ExtraHourDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteExtraHourDto(Guid id)
        {
            return GenericRepository.Delete<ExtraHourDto>(id);
        }

        public List<FaceDto> GetAllFaceDto()
        {
            // The list holds every face record of the type, so any per-employee filtering has to
            // be done on the returned list.
            return GenericRepository.GetAll<FaceDto>().ToList();
        }

        public FaceDto GetFaceDto(Guid id)
        {
            return GenericRepository.Get<FaceDto>(id);
        }

        public bool AddFaceDto(FaceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFaceDto(FaceDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFaceDto(Guid id)
        {
            // Deleting a face by key does not touch any employee fingerprint or picture record,
            // because only this one type is named.
            return GenericRepository.Delete<FaceDto>(id);
        }

        public List<FaceVisibleLightDto> GetAllFaceVisibleLightDto()
        {
            return GenericRepository.GetAll<FaceVisibleLightDto>().ToList();
        }

        public FaceVisibleLightDto GetFaceVisibleLightDto(Guid id)
        {
            return GenericRepository.Get<FaceVisibleLightDto>(id);
        }

        public bool AddFaceVisibleLightDto(FaceVisibleLightDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFaceVisibleLightDto(FaceVisibleLightDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFaceVisibleLightDto(Guid id)
        {
            return GenericRepository.Delete<FaceVisibleLightDto>(id);
        }

        public List<FingerPrintDto> GetAllFingerPrintDto()
        {
            // Fingerprint records of this type and EmployeeFingerPrintDto records are reached
            // through different type arguments, so each call acts on one type only.
            return GenericRepository.GetAll<FingerPrintDto>().ToList();
        }

        public FingerPrintDto GetFingerPrintDto(Guid id)
        {
            return GenericRepository.Get<FingerPrintDto>(id);
        }

        public bool AddFingerPrintDto(FingerPrintDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFingerPrintDto(FingerPrintDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFingerPrintDto(Guid id)
        {
            return GenericRepository.Delete<FingerPrintDto>(id);
        }

        public List<FingerPrintTypeDto> GetAllFingerPrintTypeDto()
        {
            // Type records are usually few, so loading them all with one GetAll call and looking
            // them up in memory avoids a repository call per record.
            return GenericRepository.GetAll<FingerPrintTypeDto>().ToList();
        }

        public FingerPrintTypeDto GetFingerPrintTypeDto(Guid id)
        {
            return GenericRepository.Get<FingerPrintTypeDto>(id);
        }

        public bool AddFingerPrintTypeDto(FingerPrintTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFingerPrintTypeDto(FingerPrintTypeDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFingerPrintTypeDto(Guid id)
        {
            return GenericRepository.Delete<FingerPrintTypeDto>(id);
        }

        public List<FunctionDto> GetAllFunctionDto()
        {
            // The list returned is independent of the repository, so sorting or removing items
            // from it changes nothing that is stored.
            return GenericRepository.GetAll<FunctionDto>().ToList();
        }

        public FunctionDto GetFunctionDto(Guid id)
        {
            return GenericRepository.Get<FunctionDto>(id);
        }

        public bool AddFunctionDto(FunctionDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFunctionDto(FunctionDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFunctionDto(Guid id)
        {
            return GenericRepository.Delete<FunctionDto>(id);
        }

        public List<FunctionRoleDto> GetAllFunctionRoleDto()
        {
            // Function role records come back in full, and matching roles to functions by id is
            // left to the caller.
            return GenericRepository.GetAll<FunctionRoleDto>().ToList();
        }

        public FunctionRoleDto GetFunctionRoleDto(Guid id)
        {
            return GenericRepository.Get<FunctionRoleDto>(id);
        }

        public bool AddFunctionRoleDto(FunctionRoleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateFunctionRoleDto(FunctionRoleDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteFunctionRoleDto(Guid id)
        {
            return GenericRepository.Delete<FunctionRoleDto>(id);
        }

        public List<GroupDto> GetAllGroupDto()
        {
            // Group records are returned as one List built by ToList, so they can be counted right
            // away.
            return GenericRepository.GetAll<GroupDto>().ToList();
        }

        public GroupDto GetGroupDto(Guid id)
        {
            return GenericRepository.Get<GroupDto>(id);
        }

        public bool AddGroupDto(GroupDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateGroupDto(GroupDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteGroupDto(Guid id)
        {
            return GenericRepository.Delete<GroupDto>(id);
        }

        public List<HolidayDto> GetAllHolidayDto()
        {
            // All holiday records are loaded, so checking whether a given date is a holiday means
            // searching this list in memory.
            return GenericRepository.GetAll<HolidayDto>().ToList();
        }

        public HolidayDto GetHolidayDto(Guid id)
        {
            // One holiday record is returned for the given Guid, exactly as the repository hands
            // it back.
            return GenericRepository.Get<HolidayDto>(id);
        }

        public bool AddHolidayDto(HolidayDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateHolidayDto(HolidayDto dto)
        {
            return GenericRepository.Update(dto);
        }

        public bool DeleteHolidayDto(Guid id)
        {
            // Forwarding only the Guid with the type argument is the same shape used by every
            // Delete in this file, so a bulk change to deletes touches each wrapper in the same
            // way.
            return GenericRepository.Delete<HolidayDto>(id);
        }
    }
}
