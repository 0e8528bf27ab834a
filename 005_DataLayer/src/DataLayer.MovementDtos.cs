/*
 * Gives the partial DataLayer class list, lookup, insert, update and delete operations for a long
 * series of DTO types from time.track.logic.Dtos. Each method hands its call to the matching
 * generic method on this.GenericRepository, with the DTO type as the type argument. No validation,
 * mapping, caching or error handling happens here, so each repository result or exception reaches
 * the caller unchanged. The only state these methods use is GenericRepository; it must refer to an
 * object before any of them runs, or the member access throws NullReferenceException. Lookups and
 * deletes take a Guid id, while inserts and updates take the whole DTO.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// ToList runs the repository's sequence to completion during this call and copies it into
        /// a new List. Callers can add or remove items without touching the repository's sequence.
        /// If GetAll ever returned null, ToList would throw ArgumentNullException.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageDto> GetAllHourPackageDto()
        {
            // The using directives at the top don't import the Dtos namespace, so every DTO type
            // in this class is written with its full namespace.
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageDto>().ToList();
        }

        /// <summary>
        /// The type argument must be given explicitly, because a Guid argument gives the compiler
        /// nothing to infer it from. The repository's result is returned as is, with no null check,
        /// so callers must handle whatever Get yields for an id it doesn't hold.
        /// </summary>
        public time.track.logic.Dtos.HourPackageDto GetHourPackageDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageDto>(id);
        }

        /// <summary>
        /// The bool from Insert is passed straight through. Callers have to check it, because this
        /// method doesn't turn false into an exception, and it doesn't catch any exception the
        /// repository throws.
        /// </summary>
        public bool AddHourPackageDto(time.track.logic.Dtos.HourPackageDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageDto>(dto);
        }

        /// <summary>
        /// The whole DTO goes to the repository, and this method never reads its id. Which stored
        /// record is changed is decided entirely by GenericRepository.Update.
        /// </summary>
        public bool UpdateHourPackageDto(time.track.logic.Dtos.HourPackageDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageDto>(dto);
        }

        /// <summary>
        /// Only the id is sent, and there is no Get beforehand to check that the record exists.
        /// Each delete therefore costs one repository call, and the bool result is the only signal
        /// of what happened.
        /// </summary>
        public bool DeleteHourPackageDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageDto>(id);
        }
        /// <summary>
        /// Same five-method shape as the block above. The type argument is the only thing that
        /// differs between blocks, and it selects which entity set the generic repository works on.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageManualAdjustmentDto> GetAllHourPackageManualAdjustmentDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageManualAdjustmentDto>().ToList();
        }

        public time.track.logic.Dtos.HourPackageManualAdjustmentDto GetHourPackageManualAdjustmentDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageManualAdjustmentDto>(id);
        }

        /// <summary>
        /// Here the type argument could be inferred from dto, but writing it out keeps every method
        /// uniform. A wrong argument would fail to compile unless dto converts to it.
        /// </summary>
        public bool AddHourPackageManualAdjustmentDto(time.track.logic.Dtos.HourPackageManualAdjustmentDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageManualAdjustmentDto>(dto);
        }

        public bool UpdateHourPackageManualAdjustmentDto(time.track.logic.Dtos.HourPackageManualAdjustmentDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageManualAdjustmentDto>(dto);
        }

        public bool DeleteHourPackageManualAdjustmentDto(Guid id)
        {
            // In the Delete methods the type argument is tied to neither a parameter nor the
            // return type. A wrong DTO type here would still compile and would act on a different
            // entity set, so check it by eye whenever this block is copied.
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageManualAdjustmentDto>(id);
        }
        /// <summary>
        /// Nothing is cached between calls. Each call asks the repository again, so two calls can
        /// return different lists if data changed in between.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageRealTimeDto> GetAllHourPackageRealTimeDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageRealTimeDto>().ToList();
        }

        public time.track.logic.Dtos.HourPackageRealTimeDto GetHourPackageRealTimeDto(Guid id)
        {
            // The call is synchronous: the caller waits until the repository returns the DTO or
            // throws.
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageRealTimeDto>(id);
        }

        public bool AddHourPackageRealTimeDto(time.track.logic.Dtos.HourPackageRealTimeDto dto)
        {
            // A null dto isn't rejected here; it reaches Insert unchanged, and the repository
            // decides what happens to it.
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageRealTimeDto>(dto);
        }

        public bool UpdateHourPackageRealTimeDto(time.track.logic.Dtos.HourPackageRealTimeDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageRealTimeDto>(dto);
        }

        public bool DeleteHourPackageRealTimeDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageRealTimeDto>(id);
        }
        /// <summary>
        /// Everything GetAll yields is held in memory at once. Any filtering the caller needs is
        /// done on this list after the whole sequence has been read.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageRealTimeResumeDto> GetAllHourPackageRealTimeResumeDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageRealTimeResumeDto>().ToList();
        }

        public time.track.logic.Dtos.HourPackageRealTimeResumeDto GetHourPackageRealTimeResumeDto(Guid id)
        {
            // The id is forwarded as given. Lookup rules such as what counts as a match belong to
            // GenericRepository.Get.
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageRealTimeResumeDto>(id);
        }

        public bool AddHourPackageRealTimeResumeDto(time.track.logic.Dtos.HourPackageRealTimeResumeDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageRealTimeResumeDto>(dto);
        }

        /// <summary>
        /// Update returns the repository's bool unchanged, whether or not any field of the DTO
        /// actually differs from what is stored.
        /// </summary>
        public bool UpdateHourPackageRealTimeResumeDto(time.track.logic.Dtos.HourPackageRealTimeResumeDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageRealTimeResumeDto>(dto);
        }

        public bool DeleteHourPackageRealTimeResumeDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageRealTimeResumeDto>(id);
        }
        /// <summary>
        /// Block for HourPackageReasonConfigurationDto, built the same way: the same five methods,
        /// with this type as every type argument.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageReasonConfigurationDto> GetAllHourPackageReasonConfigurationDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageReasonConfigurationDto>().ToList();
        }

        public time.track.logic.Dtos.HourPackageReasonConfigurationDto GetHourPackageReasonConfigurationDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageReasonConfigurationDto>(id);
        }

        /// <summary>
        /// Insert and Update take the same DTO type. A caller holding one object can therefore call
        /// Add or Update depending on whether it is already stored; this class doesn't choose
        /// between them.
        /// </summary>
        public bool AddHourPackageReasonConfigurationDto(time.track.logic.Dtos.HourPackageReasonConfigurationDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageReasonConfigurationDto>(dto);
        }

        public bool UpdateHourPackageReasonConfigurationDto(time.track.logic.Dtos.HourPackageReasonConfigurationDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageReasonConfigurationDto>(dto);
        }

        public bool DeleteHourPackageReasonConfigurationDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageReasonConfigurationDto>(id);
        }
        /// <summary>
        /// Listing for HourPackageResumeDto. The returned List belongs to the caller, and clearing
        /// or sorting it changes nothing in storage.
        /// </summary>
        public List<time.track.logic.Dtos.HourPackageResumeDto> GetAllHourPackageResumeDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.HourPackageResumeDto>().ToList();
        }

        public time.track.logic.Dtos.HourPackageResumeDto GetHourPackageResumeDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.HourPackageResumeDto>(id);
        }

        public bool AddHourPackageResumeDto(time.track.logic.Dtos.HourPackageResumeDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.HourPackageResumeDto>(dto);
        }

        public bool UpdateHourPackageResumeDto(time.track.logic.Dtos.HourPackageResumeDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.HourPackageResumeDto>(dto);
        }

        /// <summary>
        /// The Guid goes through unchanged. If the repository reports a missing record with false
        /// rather than an exception, the caller sees exactly that.
        /// </summary>
        public bool DeleteHourPackageResumeDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.HourPackageResumeDto>(id);
        }
        /// <summary>
        /// Same generic pattern, applied to MachineDto.
        /// </summary>
        public List<time.track.logic.Dtos.MachineDto> GetAllMachineDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MachineDto>().ToList();
        }

        public time.track.logic.Dtos.MachineDto GetMachineDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MachineDto>(id);
        }

        /// <summary>
        /// The insert is a single repository call with no retry. Exceptions such as storage errors
        /// go straight to the caller.
        /// </summary>
        public bool AddMachineDto(time.track.logic.Dtos.MachineDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MachineDto>(dto);
        }

        public bool UpdateMachineDto(time.track.logic.Dtos.MachineDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MachineDto>(dto);
        }

        public bool DeleteMachineDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MachineDto>(id);
        }
        /// <summary>
        /// Same generic pattern, applied to MailBoxDto. As elsewhere, nothing is filtered before
        /// the data is handed back.
        /// </summary>
        public List<time.track.logic.Dtos.MailBoxDto> GetAllMailBoxDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MailBoxDto>().ToList();
        }

        public time.track.logic.Dtos.MailBoxDto GetMailBoxDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MailBoxDto>(id);
        }

        /// <summary>
        /// The dto reference itself is handed over, so any change the repository makes to that
        /// object would be visible to the caller.
        /// </summary>
        public bool AddMailBoxDto(time.track.logic.Dtos.MailBoxDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MailBoxDto>(dto);
        }

        public bool UpdateMailBoxDto(time.track.logic.Dtos.MailBoxDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MailBoxDto>(dto);
        }

        public bool DeleteMailBoxDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MailBoxDto>(id);
        }
        /// <summary>
        /// MaterialRequestDto block. The next three blocks cover MaterialRequestFileDto,
        /// MaterialRequestMessageDto and MaterialRequestOptionDto, which are separate types, so
        /// each goes to its own generic instantiation.
        /// </summary>
        public List<time.track.logic.Dtos.MaterialRequestDto> GetAllMaterialRequestDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MaterialRequestDto>().ToList();
        }

        public time.track.logic.Dtos.MaterialRequestDto GetMaterialRequestDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MaterialRequestDto>(id);
        }

        public bool AddMaterialRequestDto(time.track.logic.Dtos.MaterialRequestDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MaterialRequestDto>(dto);
        }

        public bool UpdateMaterialRequestDto(time.track.logic.Dtos.MaterialRequestDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MaterialRequestDto>(dto);
        }

        /// <summary>
        /// Deleting a MaterialRequestDto here issues one Delete for that type only. No calls are
        /// made for the file, message or option types in the blocks below.
        /// </summary>
        public bool DeleteMaterialRequestDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MaterialRequestDto>(id);
        }
        /// <summary>
        /// MaterialRequestFileDto rows come back as a new List. An empty repository sequence gives
        /// an empty list, not null.
        /// </summary>
        public List<time.track.logic.Dtos.MaterialRequestFileDto> GetAllMaterialRequestFileDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MaterialRequestFileDto>().ToList();
        }

        public time.track.logic.Dtos.MaterialRequestFileDto GetMaterialRequestFileDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MaterialRequestFileDto>(id);
        }

        public bool AddMaterialRequestFileDto(time.track.logic.Dtos.MaterialRequestFileDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MaterialRequestFileDto>(dto);
        }

        public bool UpdateMaterialRequestFileDto(time.track.logic.Dtos.MaterialRequestFileDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MaterialRequestFileDto>(dto);
        }

        public bool DeleteMaterialRequestFileDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MaterialRequestFileDto>(id);
        }
        /// <summary>
        /// Same pattern for MaterialRequestMessageDto. Each call reads the repository afresh.
        /// </summary>
        public List<time.track.logic.Dtos.MaterialRequestMessageDto> GetAllMaterialRequestMessageDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MaterialRequestMessageDto>().ToList();
        }

        public time.track.logic.Dtos.MaterialRequestMessageDto GetMaterialRequestMessageDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MaterialRequestMessageDto>(id);
        }

        /// <summary>
        /// The bool result is the repository's own. Inserting the same DTO twice is handled however
        /// Insert handles it, since nothing here checks for duplicates.
        /// </summary>
        public bool AddMaterialRequestMessageDto(time.track.logic.Dtos.MaterialRequestMessageDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MaterialRequestMessageDto>(dto);
        }

        public bool UpdateMaterialRequestMessageDto(time.track.logic.Dtos.MaterialRequestMessageDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MaterialRequestMessageDto>(dto);
        }

        public bool DeleteMaterialRequestMessageDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MaterialRequestMessageDto>(id);
        }
        /// <summary>
        /// Same pattern for MaterialRequestOptionDto.
        /// </summary>
        public List<time.track.logic.Dtos.MaterialRequestOptionDto> GetAllMaterialRequestOptionDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MaterialRequestOptionDto>().ToList();
        }

        public time.track.logic.Dtos.MaterialRequestOptionDto GetMaterialRequestOptionDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MaterialRequestOptionDto>(id);
        }

        public bool AddMaterialRequestOptionDto(time.track.logic.Dtos.MaterialRequestOptionDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MaterialRequestOptionDto>(dto);
        }

        public bool UpdateMaterialRequestOptionDto(time.track.logic.Dtos.MaterialRequestOptionDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MaterialRequestOptionDto>(dto);
        }

        public bool DeleteMaterialRequestOptionDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MaterialRequestOptionDto>(id);
        }
        /// <summary>
        /// MonthScheduleDto block. ProfileMonthScheduleDto further down is a different type with
        /// its own methods and its own type argument.
        /// </summary>
        public List<time.track.logic.Dtos.MonthScheduleDto> GetAllMonthScheduleDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MonthScheduleDto>().ToList();
        }

        public time.track.logic.Dtos.MonthScheduleDto GetMonthScheduleDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MonthScheduleDto>(id);
        }

        /// <summary>
        /// No validation of the schedule's contents happens here; the whole DTO goes to the
        /// repository.
        /// </summary>
        public bool AddMonthScheduleDto(time.track.logic.Dtos.MonthScheduleDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MonthScheduleDto>(dto);
        }

        public bool UpdateMonthScheduleDto(time.track.logic.Dtos.MonthScheduleDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MonthScheduleDto>(dto);
        }

        public bool DeleteMonthScheduleDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MonthScheduleDto>(id);
        }
        /// <summary>
        /// MovementDto block. The following blocks use names spelled Moviment; those are distinct
        /// types, and each needs its own method set.
        /// </summary>
        public List<time.track.logic.Dtos.MovementDto> GetAllMovementDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovementDto>().ToList();
        }

        public time.track.logic.Dtos.MovementDto GetMovementDto(Guid id)
        {
            // The id lookup runs synchronously through Get<MovementDto>.
            return this.GenericRepository.Get<time.track.logic.Dtos.MovementDto>(id);
        }

        public bool AddMovementDto(time.track.logic.Dtos.MovementDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovementDto>(dto);
        }

        /// <summary>
        /// The update is forwarded whole and untouched, and so is the repository's bool.
        /// </summary>
        public bool UpdateMovementDto(time.track.logic.Dtos.MovementDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovementDto>(dto);
        }

        public bool DeleteMovementDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovementDto>(id);
        }
        /// <summary>
        /// Same pattern for MovimentFromDeviceDto. The list is built in full before this method
        /// returns.
        /// </summary>
        public List<time.track.logic.Dtos.MovimentFromDeviceDto> GetAllMovimentFromDeviceDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovimentFromDeviceDto>().ToList();
        }

        public time.track.logic.Dtos.MovimentFromDeviceDto GetMovimentFromDeviceDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MovimentFromDeviceDto>(id);
        }

        public bool AddMovimentFromDeviceDto(time.track.logic.Dtos.MovimentFromDeviceDto dto)
        {
            // Inserts of this type go through the same generic Insert as every other DTO in this
            // class, with no type-specific handling.
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovimentFromDeviceDto>(dto);
        }

        public bool UpdateMovimentFromDeviceDto(time.track.logic.Dtos.MovimentFromDeviceDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovimentFromDeviceDto>(dto);
        }

        public bool DeleteMovimentFromDeviceDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovimentFromDeviceDto>(id);
        }
        /// <summary>
        /// Same pattern for MovimentLogDto.
        /// </summary>
        public List<time.track.logic.Dtos.MovimentLogDto> GetAllMovimentLogDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovimentLogDto>().ToList();
        }

        public time.track.logic.Dtos.MovimentLogDto GetMovimentLogDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MovimentLogDto>(id);
        }

        /// <summary>
        /// The bool comes straight from the repository, and no logging or rollback is done here on
        /// false.
        /// </summary>
        public bool AddMovimentLogDto(time.track.logic.Dtos.MovimentLogDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovimentLogDto>(dto);
        }

        public bool UpdateMovimentLogDto(time.track.logic.Dtos.MovimentLogDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovimentLogDto>(dto);
        }

        public bool DeleteMovimentLogDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovimentLogDto>(id);
        }
        /// <summary>
        /// Same pattern for MovimentReasonDto.
        /// </summary>
        public List<time.track.logic.Dtos.MovimentReasonDto> GetAllMovimentReasonDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovimentReasonDto>().ToList();
        }

        public time.track.logic.Dtos.MovimentReasonDto GetMovimentReasonDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MovimentReasonDto>(id);
        }

        public bool AddMovimentReasonDto(time.track.logic.Dtos.MovimentReasonDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovimentReasonDto>(dto);
        }

        public bool UpdateMovimentReasonDto(time.track.logic.Dtos.MovimentReasonDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovimentReasonDto>(dto);
        }

        public bool DeleteMovimentReasonDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovimentReasonDto>(id);
        }
        /// <summary>
        /// Same pattern for MovimentSuggestedDto.
        /// </summary>
        public List<time.track.logic.Dtos.MovimentSuggestedDto> GetAllMovimentSuggestedDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovimentSuggestedDto>().ToList();
        }

        public time.track.logic.Dtos.MovimentSuggestedDto GetMovimentSuggestedDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MovimentSuggestedDto>(id);
        }

        public bool AddMovimentSuggestedDto(time.track.logic.Dtos.MovimentSuggestedDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovimentSuggestedDto>(dto);
        }

        public bool UpdateMovimentSuggestedDto(time.track.logic.Dtos.MovimentSuggestedDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovimentSuggestedDto>(dto);
        }

        /// <summary>
        /// One Delete call keyed only by id. Records of other types that refer to this one are left
        /// to the repository or its storage.
        /// </summary>
        public bool DeleteMovimentSuggestedDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovimentSuggestedDto>(id);
        }
        /// <summary>
        /// Same pattern for MovimentTypeDto.
        /// </summary>
        public List<time.track.logic.Dtos.MovimentTypeDto> GetAllMovimentTypeDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.MovimentTypeDto>().ToList();
        }

        public time.track.logic.Dtos.MovimentTypeDto GetMovimentTypeDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.MovimentTypeDto>(id);
        }

        public bool AddMovimentTypeDto(time.track.logic.Dtos.MovimentTypeDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.MovimentTypeDto>(dto);
        }

        public bool UpdateMovimentTypeDto(time.track.logic.Dtos.MovimentTypeDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.MovimentTypeDto>(dto);
        }

        public bool DeleteMovimentTypeDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.MovimentTypeDto>(id);
        }
        /// <summary>
        /// NationalityDto block. Reads and writes work exactly as for the other types.
        /// </summary>
        public List<time.track.logic.Dtos.NationalityDto> GetAllNationalityDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.NationalityDto>().ToList();
        }

        public time.track.logic.Dtos.NationalityDto GetNationalityDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.NationalityDto>(id);
        }

        public bool AddNationalityDto(time.track.logic.Dtos.NationalityDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.NationalityDto>(dto);
        }

        public bool UpdateNationalityDto(time.track.logic.Dtos.NationalityDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.NationalityDto>(dto);
        }

        public bool DeleteNationalityDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.NationalityDto>(id);
        }
        /// <summary>
        /// NewDto and NewTypeDto below are DTO types; their names have nothing to do with the C#
        /// new keyword.
        /// </summary>
        public List<time.track.logic.Dtos.NewDto> GetAllNewDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.NewDto>().ToList();
        }

        public time.track.logic.Dtos.NewDto GetNewDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.NewDto>(id);
        }

        public bool AddNewDto(time.track.logic.Dtos.NewDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.NewDto>(dto);
        }

        public bool UpdateNewDto(time.track.logic.Dtos.NewDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.NewDto>(dto);
        }

        /// <summary>
        /// The delete is forwarded under the NewDto type argument. Changing it to NewTypeDto would
        /// still compile but would act on the other entity set.
        /// </summary>
        public bool DeleteNewDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.NewDto>(id);
        }
        public List<time.track.logic.Dtos.NewTypeDto> GetAllNewTypeDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.NewTypeDto>().ToList();
        }

        public time.track.logic.Dtos.NewTypeDto GetNewTypeDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.NewTypeDto>(id);
        }

        public bool AddNewTypeDto(time.track.logic.Dtos.NewTypeDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.NewTypeDto>(dto);
        }

        public bool UpdateNewTypeDto(time.track.logic.Dtos.NewTypeDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.NewTypeDto>(dto);
        }

        public bool DeleteNewTypeDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.NewTypeDto>(id);
        }
        /// <summary>
        /// Same pattern for OperationalRequirementDto.
        /// </summary>
        public List<time.track.logic.Dtos.OperationalRequirementDto> GetAllOperationalRequirementDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.OperationalRequirementDto>().ToList();
        }

        public time.track.logic.Dtos.OperationalRequirementDto GetOperationalRequirementDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.OperationalRequirementDto>(id);
        }

        public bool AddOperationalRequirementDto(time.track.logic.Dtos.OperationalRequirementDto dto)
        {
            // The Insert result is returned without any mapping or exception wrapping.
            return this.GenericRepository.Insert<time.track.logic.Dtos.OperationalRequirementDto>(dto);
        }

        public bool UpdateOperationalRequirementDto(time.track.logic.Dtos.OperationalRequirementDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.OperationalRequirementDto>(dto);
        }

        public bool DeleteOperationalRequirementDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.OperationalRequirementDto>(id);
        }
        /// <summary>
        /// Same pattern for PalmDto.
        /// </summary>
        public List<time.track.logic.Dtos.PalmDto> GetAllPalmDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.PalmDto>().ToList();
        }

        public time.track.logic.Dtos.PalmDto GetPalmDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.PalmDto>(id);
        }

        public bool AddPalmDto(time.track.logic.Dtos.PalmDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.PalmDto>(dto);
        }

        public bool UpdatePalmDto(time.track.logic.Dtos.PalmDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.PalmDto>(dto);
        }

        public bool DeletePalmDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.PalmDto>(id);
        }
        /// <summary>
        /// ParametersDto is listed, fetched and changed the same way as the other types. Callers
        /// must handle any empty or single-item list themselves.
        /// </summary>
        public List<time.track.logic.Dtos.ParametersDto> GetAllParametersDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.ParametersDto>().ToList();
        }

        /// <summary>
        /// Lookup is by id only. There is no lookup by any other field, so a caller that doesn't
        /// know the id has to scan the GetAll list.
        /// </summary>
        public time.track.logic.Dtos.ParametersDto GetParametersDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.ParametersDto>(id);
        }

        public bool AddParametersDto(time.track.logic.Dtos.ParametersDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.ParametersDto>(dto);
        }

        public bool UpdateParametersDto(time.track.logic.Dtos.ParametersDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.ParametersDto>(dto);
        }

        public bool DeleteParametersDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.ParametersDto>(id);
        }
        /// <summary>
        /// Same pattern for ProfileDepartmentDto. It is a different type from ProfileDto in the
        /// next block.
        /// </summary>
        public List<time.track.logic.Dtos.ProfileDepartmentDto> GetAllProfileDepartmentDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.ProfileDepartmentDto>().ToList();
        }

        public time.track.logic.Dtos.ProfileDepartmentDto GetProfileDepartmentDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.ProfileDepartmentDto>(id);
        }

        public bool AddProfileDepartmentDto(time.track.logic.Dtos.ProfileDepartmentDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.ProfileDepartmentDto>(dto);
        }

        public bool UpdateProfileDepartmentDto(time.track.logic.Dtos.ProfileDepartmentDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.ProfileDepartmentDto>(dto);
        }

        public bool DeleteProfileDepartmentDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.ProfileDepartmentDto>(id);
        }
        /// <summary>
        /// Same pattern for ProfileDto.
        /// </summary>
        public List<time.track.logic.Dtos.ProfileDto> GetAllProfileDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.ProfileDto>().ToList();
        }

        public time.track.logic.Dtos.ProfileDto GetProfileDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.ProfileDto>(id);
        }

        public bool AddProfileDto(time.track.logic.Dtos.ProfileDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.ProfileDto>(dto);
        }

        public bool UpdateProfileDto(time.track.logic.Dtos.ProfileDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.ProfileDto>(dto);
        }

        /// <summary>
        /// The delete for ProfileDto calls the repository once. It touches neither
        /// ProfileDepartmentDto nor ProfileMonthScheduleDto records.
        /// </summary>
        public bool DeleteProfileDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.ProfileDto>(id);
        }
        /// <summary>
        /// Same pattern for ProfileMonthScheduleDto.
        /// </summary>
        public List<time.track.logic.Dtos.ProfileMonthScheduleDto> GetAllProfileMonthScheduleDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.ProfileMonthScheduleDto>().ToList();
        }

        public time.track.logic.Dtos.ProfileMonthScheduleDto GetProfileMonthScheduleDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.ProfileMonthScheduleDto>(id);
        }

        public bool AddProfileMonthScheduleDto(time.track.logic.Dtos.ProfileMonthScheduleDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.ProfileMonthScheduleDto>(dto);
        }

        public bool UpdateProfileMonthScheduleDto(time.track.logic.Dtos.ProfileMonthScheduleDto dto)
        {
            return this.GenericRepository.Update<time.track.logic.Dtos.ProfileMonthScheduleDto>(dto);
        }

        public bool DeleteProfileMonthScheduleDto(Guid id)
        {
            return this.GenericRepository.Delete<time.track.logic.Dtos.ProfileMonthScheduleDto>(id);
        }
        /// <summary>
        /// ReasonContingentDto block. Only listing, lookup by id and insert are defined for this
        /// type here.
        /// </summary>
        public List<time.track.logic.Dtos.ReasonContingentDto> GetAllReasonContingentDto()
        {
            return this.GenericRepository.GetAll<time.track.logic.Dtos.ReasonContingentDto>().ToList();
        }

        public time.track.logic.Dtos.ReasonContingentDto GetReasonContingentDto(Guid id)
        {
            return this.GenericRepository.Get<time.track.logic.Dtos.ReasonContingentDto>(id);
        }

        /// <summary>
        /// The insert goes to Insert&lt;ReasonContingentDto&gt;, and its bool result is returned
        /// unchanged.
        /// </summary>
        public bool AddReasonContingentDto(time.track.logic.Dtos.ReasonContingentDto dto)
        {
            return this.GenericRepository.Insert<time.track.logic.Dtos.ReasonContingentDto>(dto);
        }
    }
}
