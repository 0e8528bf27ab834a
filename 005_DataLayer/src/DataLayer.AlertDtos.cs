/*
 * Gives callers create, read, update and delete operations for many DTO types by forwarding each
 * call to GenericRepository, with the DTO type passed explicitly as the generic argument. Every
 * method is a single-line pass-through. None of them validates, caches, logs or keeps any state,
 * and each returns the repository's object, list or bool result unchanged. The read-all methods
 * turn the repository's sequence into a new List with ToList, so callers get something they can
 * count and index. The methods do not depend on one another and need no call order, but they all
 * go through the same GenericRepository member.
 */
using System;
using System.Collections.Generic;
using DataLayer.Repositories;
using time.track.logic.Dtos;
using System.Linq;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region AccessZoneDto
        /// <summary>
        /// The dto is handed to Insert as is, and the bool result is the repository's own. Nothing
        /// here throws, retries or checks the value, so a false has to be handled by the caller.
        /// </summary>
        public bool AddAccessZoneDto(AccessZoneDto dto)
        {
            return GenericRepository.Insert<AccessZoneDto>(dto);
        }

        /// <summary>
        /// Update receives the whole object, not a set of changed fields. Any property the caller
        /// left at its default on dto is passed to the repository exactly as it stands.
        /// </summary>
        public bool UpdateAccessZoneDto(AccessZoneDto dto)
        {
            return GenericRepository.Update<AccessZoneDto>(dto);
        }

        /// <summary>
        /// A Guid carries no type, so the explicit AccessZoneDto argument decides which kind of
        /// record the id is matched against. Passing an alarm's id here still targets access zones.
        /// </summary>
        public bool DeleteAccessZoneDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneDto>(id);
        }
        #endregion

        #region AlarmDto

        /// <summary>
        /// ToList enumerates the repository's sequence once, at call time, and copies the element
        /// references into a new List. Adding or removing items in the returned list leaves the
        /// repository's data alone. An empty sequence gives a list with Count 0.
        /// </summary>
        public List<AlarmDto> GetAllAlarmDto()
        {
            return GenericRepository.GetAll<AlarmDto>().ToList();
        }

        /// <summary>
        /// The repository's result for id is returned directly, with no null check or default
        /// applied here. What an unknown id yields is decided entirely by GenericRepository.Get.
        /// </summary>
        public AlarmDto GetAlarmDto(Guid id)
        {
            return GenericRepository.Get<AlarmDto>(id);
        }

        /// <summary>
        /// The explicit AlarmDto type argument fixes T even if dto is an instance of a derived
        /// class. The object is therefore handled under the AlarmDto type, not its runtime type.
        /// </summary>
        public bool AddAlarmDto(AlarmDto dto)
        {
            return GenericRepository.Insert<AlarmDto>(dto);
        }

        public bool UpdateAlarmDto(AlarmDto dto)
        {
            return GenericRepository.Update<AlarmDto>(dto);
        }

        /// <summary>
        /// The bool from Delete is passed straight through. Whether an id that matches nothing
        /// gives false or something else depends only on the repository.
        /// </summary>
        public bool DeleteAlarmDto(Guid id)
        {
            return GenericRepository.Delete<AlarmDto>(id);
        }
        #endregion

        #region AlertDto

        /// <summary>
        /// Each call asks the repository again and builds a fresh List, so two calls never share
        /// one List instance. With three stored alerts, both lists have Count 3 but are separate
        /// objects.
        /// </summary>
        public List<AlertDto> GetAllAlertDto()
        {
            return GenericRepository.GetAll<AlertDto>().ToList();
        }

        public AlertDto GetAlertDto(Guid id)
        {
            return GenericRepository.Get<AlertDto>(id);
        }

        public bool AddAlertDto(AlertDto dto)
        {
            return GenericRepository.Insert<AlertDto>(dto);
        }

        /// <summary>
        /// The caller's AlertDto object is passed by reference, not copied here. Any change the
        /// repository makes to it is visible to the caller afterwards.
        /// </summary>
        public bool UpdateAlertDto(AlertDto dto)
        {
            return GenericRepository.Update<AlertDto>(dto);
        }

        /// <summary>
        /// Only the id crosses this boundary. The type argument AlertDto is the sole thing tying
        /// the delete to alert records.
        /// </summary>
        public bool DeleteAlertDto(Guid id)
        {
            return GenericRepository.Delete<AlertDto>(id);
        }
        #endregion

        #region AlertsEmailDto

        /// <summary>
        /// The List returned is owned by the caller. Sorting or filtering it in place does not
        /// affect what the next GetAllAlertsEmailDto call returns.
        /// </summary>
        public List<AlertsEmailDto> GetAllAlertsEmailDto()
        {
            return GenericRepository.GetAll<AlertsEmailDto>().ToList();
        }

        public AlertsEmailDto GetAlertsEmailDto(Guid id)
        {
            return GenericRepository.Get<AlertsEmailDto>(id);
        }

        /// <summary>
        /// No uniqueness or field check happens before the insert. Adding the same AlertsEmailDto
        /// twice sends two identical Insert calls to the repository.
        /// </summary>
        public bool AddAlertsEmailDto(AlertsEmailDto dto)
        {
            return GenericRepository.Insert<AlertsEmailDto>(dto);
        }

        public bool UpdateAlertsEmailDto(AlertsEmailDto dto)
        {
            return GenericRepository.Update<AlertsEmailDto>(dto);
        }

        public bool DeleteAlertsEmailDto(Guid id)
        {
            return GenericRepository.Delete<AlertsEmailDto>(id);
        }
        #endregion

        #region AlertsEmailTemplateDto

        /// <summary>
        /// Any deferred query behind GetAll runs here, at the moment ToList enumerates it, not
        /// later when the caller reads the list.
        /// </summary>
        public List<AlertsEmailTemplateDto> GetAllAlertsEmailTemplateDto()
        {
            return GenericRepository.GetAll<AlertsEmailTemplateDto>().ToList();
        }

        public AlertsEmailTemplateDto GetAlertsEmailTemplateDto(Guid id)
        {
            return GenericRepository.Get<AlertsEmailTemplateDto>(id);
        }

        /// <summary>
        /// The return value is whatever Insert reports for AlertsEmailTemplateDto. This method adds
        /// no meaning of its own to true or false.
        /// </summary>
        public bool AddAlertsEmailTemplateDto(AlertsEmailTemplateDto dto)
        {
            return GenericRepository.Insert<AlertsEmailTemplateDto>(dto);
        }

        public bool UpdateAlertsEmailTemplateDto(AlertsEmailTemplateDto dto)
        {
            return GenericRepository.Update<AlertsEmailTemplateDto>(dto);
        }

        /// <summary>
        /// Delete takes a Guid, so a template is removed by its id alone. The caller does not need
        /// to load the DTO first.
        /// </summary>
        public bool DeleteAlertsEmailTemplateDto(Guid id)
        {
            return GenericRepository.Delete<AlertsEmailTemplateDto>(id);
        }
        #endregion

        #region AlertsSMSDto

        /// <summary>
        /// This follows the same ToList pattern as the other read-all methods. An empty result
        /// becomes an empty List, and the method does not substitute any other value.
        /// </summary>
        public List<AlertsSMSDto> GetAllAlertsSMSDto()
        {
            return GenericRepository.GetAll<AlertsSMSDto>().ToList();
        }

        public AlertsSMSDto GetAlertsSMSDto(Guid id)
        {
            return GenericRepository.Get<AlertsSMSDto>(id);
        }

        public bool AddAlertsSMSDto(AlertsSMSDto dto)
        {
            return GenericRepository.Insert<AlertsSMSDto>(dto);
        }

        /// <summary>
        /// Update is handed the entire AlertsSMSDto, so fields read earlier and left unchanged are
        /// written back with the values they hold in dto.
        /// </summary>
        public bool UpdateAlertsSMSDto(AlertsSMSDto dto)
        {
            return GenericRepository.Update<AlertsSMSDto>(dto);
        }

        public bool DeleteAlertsSMSDto(Guid id)
        {
            return GenericRepository.Delete<AlertsSMSDto>(id);
        }
        #endregion

        #region AlertsTypeDto

        /// <summary>
        /// Each element in the list is the same reference the repository's sequence produced. Only
        /// the list container is new, so editing an element edits that shared object.
        /// </summary>
        public List<AlertsTypeDto> GetAllAlertsTypeDto()
        {
            return GenericRepository.GetAll<AlertsTypeDto>().ToList();
        }

        public AlertsTypeDto GetAlertsTypeDto(Guid id)
        {
            return GenericRepository.Get<AlertsTypeDto>(id);
        }

        /// <summary>
        /// Passing null for dto is forwarded unchanged to Insert. How that case is handled rests
        /// with the repository.
        /// </summary>
        public bool AddAlertsTypeDto(AlertsTypeDto dto)
        {
            return GenericRepository.Insert<AlertsTypeDto>(dto);
        }

        public bool UpdateAlertsTypeDto(AlertsTypeDto dto)
        {
            return GenericRepository.Update<AlertsTypeDto>(dto);
        }

        /// <summary>
        /// The explicit type argument is required in intent because the id alone cannot tell the
        /// repository which record kind to delete from.
        /// </summary>
        public bool DeleteAlertsTypeDto(Guid id)
        {
            return GenericRepository.Delete<AlertsTypeDto>(id);
        }
        #endregion

        #region ApprovalDto

        /// <summary>
        /// Approvals are read through the same materializing path as every other read-all method:
        /// one GetAll call followed by one ToList.
        /// </summary>
        public List<ApprovalDto> GetAllApprovalDto()
        {
            return GenericRepository.GetAll<ApprovalDto>().ToList();
        }

        public ApprovalDto GetApprovalDto(Guid id)
        {
            return GenericRepository.Get<ApprovalDto>(id);
        }

        /// <summary>
        /// AddApprovalDto neither assigns nor checks an id before inserting. Whatever id dto
        /// carries at that point is what the repository receives.
        /// </summary>
        public bool AddApprovalDto(ApprovalDto dto)
        {
            return GenericRepository.Insert<ApprovalDto>(dto);
        }

        public bool UpdateApprovalDto(ApprovalDto dto)
        {
            return GenericRepository.Update<ApprovalDto>(dto);
        }

        /// <summary>
        /// An approval is removed by id alone, with no lookup first, so this method can be called
        /// with an id obtained from any earlier read.
        /// </summary>
        public bool DeleteApprovalDto(Guid id)
        {
            return GenericRepository.Delete<ApprovalDto>(id);
        }
        #endregion

        #region AptitudeExamDto

        /// <summary>
        /// With two stored exams, this returns a List with Count 2. Calling it again after an
        /// insert returns a new list built from a new GetAll call.
        /// </summary>
        public List<AptitudeExamDto> GetAllAptitudeExamDto()
        {
            return GenericRepository.GetAll<AptitudeExamDto>().ToList();
        }

        public AptitudeExamDto GetAptitudeExamDto(Guid id)
        {
            return GenericRepository.Get<AptitudeExamDto>(id);
        }

        /// <summary>
        /// The DTO is forwarded without transformation. Its contents reach the repository exactly
        /// as the caller set them.
        /// </summary>
        public bool AddAptitudeExamDto(AptitudeExamDto dto)
        {
            return GenericRepository.Insert<AptitudeExamDto>(dto);
        }

        public bool UpdateAptitudeExamDto(AptitudeExamDto dto)
        {
            return GenericRepository.Update<AptitudeExamDto>(dto);
        }

        /// <summary>
        /// The bool result is returned to the caller without being logged or turned into an
        /// exception.
        /// </summary>
        public bool DeleteAptitudeExamDto(Guid id)
        {
            return GenericRepository.Delete<AptitudeExamDto>(id);
        }
        #endregion

        #region AptitudeExamEmployeeDto

        /// <summary>
        /// The enumeration cost is paid once, inside ToList. After that, Count and indexing on the
        /// returned list do not call the repository again.
        /// </summary>
        public List<AptitudeExamEmployeeDto> GetAllAptitudeExamEmployeeDto()
        {
            return GenericRepository.GetAll<AptitudeExamEmployeeDto>().ToList();
        }

        public AptitudeExamEmployeeDto GetAptitudeExamEmployeeDto(Guid id)
        {
            return GenericRepository.Get<AptitudeExamEmployeeDto>(id);
        }

        /// <summary>
        /// This inserts under the AptitudeExamEmployeeDto type argument and returns the
        /// repository's bool unchanged.
        /// </summary>
        public bool AddAptitudeExamEmployeeDto(AptitudeExamEmployeeDto dto)
        {
            return GenericRepository.Insert<AptitudeExamEmployeeDto>(dto);
        }

        public bool UpdateAptitudeExamEmployeeDto(AptitudeExamEmployeeDto dto)
        {
            return GenericRepository.Update<AptitudeExamEmployeeDto>(dto);
        }

        public bool DeleteAptitudeExamEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<AptitudeExamEmployeeDto>(id);
        }
        #endregion

        #region BioPhotoDto

        /// <summary>
        /// Every bio photo record the repository's GetAll yields is copied into the list. No paging
        /// or filtering is applied at this layer.
        /// </summary>
        public List<BioPhotoDto> GetAllBioPhotoDto()
        {
            return GenericRepository.GetAll<BioPhotoDto>().ToList();
        }

        public BioPhotoDto GetBioPhotoDto(Guid id)
        {
            return GenericRepository.Get<BioPhotoDto>(id);
        }

        /// <summary>
        /// Whatever the photo DTO holds, however large, is passed by reference to Insert. This
        /// layer makes no copy of it.
        /// </summary>
        public bool AddBioPhotoDto(BioPhotoDto dto)
        {
            return GenericRepository.Insert<BioPhotoDto>(dto);
        }

        public bool UpdateBioPhotoDto(BioPhotoDto dto)
        {
            return GenericRepository.Update<BioPhotoDto>(dto);
        }

        /// <summary>
        /// Deletes by Guid under BreakDto's neighbour type BioPhotoDto. The type argument must
        /// match the record kind the id belongs to.
        /// </summary>
        public bool DeleteBioPhotoDto(Guid id)
        {
            return GenericRepository.Delete<BioPhotoDto>(id);
        }
        #endregion

        #region BreakDto

        /// <summary>
        /// The returned List is independent of later repository changes. An item added after this
        /// call is absent from it until GetAllBreakDto is called again.
        /// </summary>
        public List<BreakDto> GetAllBreakDto()
        {
            return GenericRepository.GetAll<BreakDto>().ToList();
        }

        public BreakDto GetBreakDto(Guid id)
        {
            return GenericRepository.Get<BreakDto>(id);
        }

        public bool AddBreakDto(BreakDto dto)
        {
            return GenericRepository.Insert<BreakDto>(dto);
        }

        /// <summary>
        /// The full BreakDto is sent to Update. Partial updates are not supported at this layer.
        /// </summary>
        public bool UpdateBreakDto(BreakDto dto)
        {
            return GenericRepository.Update<BreakDto>(dto);
        }

        public bool DeleteBreakDto(Guid id)
        {
            return GenericRepository.Delete<BreakDto>(id);
        }
        #endregion

        #region BreakTypeDto

        /// <summary>
        /// Break types are read with one GetAll call that ToList materializes immediately.
        /// </summary>
        public List<BreakTypeDto> GetAllBreakTypeDto()
        {
            return GenericRepository.GetAll<BreakTypeDto>().ToList();
        }

        public BreakTypeDto GetBreakTypeDto(Guid id)
        {
            return GenericRepository.Get<BreakTypeDto>(id);
        }

        /// <summary>
        /// Insert is called with the explicit BreakTypeDto argument, and its bool is returned as
        /// is.
        /// </summary>
        public bool AddBreakTypeDto(BreakTypeDto dto)
        {
            return GenericRepository.Insert<BreakTypeDto>(dto);
        }

        public bool UpdateBreakTypeDto(BreakTypeDto dto)
        {
            return GenericRepository.Update<BreakTypeDto>(dto);
        }

        public bool DeleteBreakTypeDto(Guid id)
        {
            return GenericRepository.Delete<BreakTypeDto>(id);
        }
        #endregion

        #region CanteenMenuDto

        /// <summary>
        /// An empty menu set yields a List with Count 0, so callers can iterate the result without
        /// a separate empty-case branch.
        /// </summary>
        public List<CanteenMenuDto> GetAllCanteenMenuDto()
        {
            return GenericRepository.GetAll<CanteenMenuDto>().ToList();
        }

        public CanteenMenuDto GetCanteenMenuDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuDto>(id);
        }

        public bool AddCanteenMenuDto(CanteenMenuDto dto)
        {
            return GenericRepository.Insert<CanteenMenuDto>(dto);
        }

        /// <summary>
        /// Update receives the caller's object as is. Defaulted fields are not filled in from the
        /// stored record here.
        /// </summary>
        public bool UpdateCanteenMenuDto(CanteenMenuDto dto)
        {
            return GenericRepository.Update<CanteenMenuDto>(dto);
        }

        public bool DeleteCanteenMenuDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuDto>(id);
        }
        #endregion

        #region CanteenMenuPlateDto

        /// <summary>
        /// Each call produces a new List of CanteenMenuPlateDto references taken from the
        /// repository's sequence.
        /// </summary>
        public List<CanteenMenuPlateDto> GetAllCanteenMenuPlateDto()
        {
            return GenericRepository.GetAll<CanteenMenuPlateDto>().ToList();
        }

        public CanteenMenuPlateDto GetCanteenMenuPlateDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuPlateDto>(id);
        }

        /// <summary>
        /// There is no link check against CanteenMenuDto or CanteenPlateDto here. The insert goes
        /// straight to the repository.
        /// </summary>
        public bool AddCanteenMenuPlateDto(CanteenMenuPlateDto dto)
        {
            return GenericRepository.Insert<CanteenMenuPlateDto>(dto);
        }

        public bool UpdateCanteenMenuPlateDto(CanteenMenuPlateDto dto)
        {
            return GenericRepository.Update<CanteenMenuPlateDto>(dto);
        }

        public bool DeleteCanteenMenuPlateDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuPlateDto>(id);
        }
        #endregion

        #region CanteenMenuReservationDto

        /// <summary>
        /// Reservations are materialized in full. With many records, the whole set is enumerated
        /// and held in memory in one List.
        /// </summary>
        public List<CanteenMenuReservationDto> GetAllCanteenMenuReservationDto()
        {
            return GenericRepository.GetAll<CanteenMenuReservationDto>().ToList();
        }

        public CanteenMenuReservationDto GetCanteenMenuReservationDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuReservationDto>(id);
        }

        /// <summary>
        /// A reservation is inserted exactly as given, and the success flag comes from the
        /// repository.
        /// </summary>
        public bool AddCanteenMenuReservationDto(CanteenMenuReservationDto dto)
        {
            return GenericRepository.Insert<CanteenMenuReservationDto>(dto);
        }

        public bool UpdateCanteenMenuReservationDto(CanteenMenuReservationDto dto)
        {
            return GenericRepository.Update<CanteenMenuReservationDto>(dto);
        }

        public bool DeleteCanteenMenuReservationDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuReservationDto>(id);
        }
        #endregion

        #region CanteenMovementDto

        /// <summary>
        /// A canteen movement list is built fresh by ToList on each call, with no caching between
        /// calls.
        /// </summary>
        public List<CanteenMovementDto> GetAllCanteenMovementDto()
        {
            return GenericRepository.GetAll<CanteenMovementDto>().ToList();
        }

        public CanteenMovementDto GetCanteenMovementDto(Guid id)
        {
            return GenericRepository.Get<CanteenMovementDto>(id);
        }

        public bool AddCanteenMovementDto(CanteenMovementDto dto)
        {
            return GenericRepository.Insert<CanteenMovementDto>(dto);
        }

        /// <summary>
        /// The movement is written back whole through Update. The bool result is returned
        /// unchanged.
        /// </summary>
        public bool UpdateCanteenMovementDto(CanteenMovementDto dto)
        {
            return GenericRepository.Update<CanteenMovementDto>(dto);
        }

        public bool DeleteCanteenMovementDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMovementDto>(id);
        }
        #endregion

        #region CanteenPlateDto

        /// <summary>
        /// This follows the same read-all pattern: GetAll under CanteenPlateDto, then ToList into a
        /// caller-owned List.
        /// </summary>
        public List<CanteenPlateDto> GetAllCanteenPlateDto()
        {
            return GenericRepository.GetAll<CanteenPlateDto>().ToList();
        }

        public CanteenPlateDto GetCanteenPlateDto(Guid id)
        {
            return GenericRepository.Get<CanteenPlateDto>(id);
        }

        public bool AddCanteenPlateDto(CanteenPlateDto dto)
        {
            return GenericRepository.Insert<CanteenPlateDto>(dto);
        }

        /// <summary>
        /// Update is called with CanteenPlateDto as the explicit type, even if dto's runtime type
        /// derives from it.
        /// </summary>
        public bool UpdateCanteenPlateDto(CanteenPlateDto dto)
        {
            return GenericRepository.Update<CanteenPlateDto>(dto);
        }

        public bool DeleteCanteenPlateDto(Guid id)
        {
            return GenericRepository.Delete<CanteenPlateDto>(id);
        }
        #endregion

        #region CanteenPlateTypeDto

        /// <summary>
        /// Plate types come back as a new List whose elements are shared references, not copies.
        /// </summary>
        public List<CanteenPlateTypeDto> GetAllCanteenPlateTypeDto()
        {
            return GenericRepository.GetAll<CanteenPlateTypeDto>().ToList();
        }

        public CanteenPlateTypeDto GetCanteenPlateTypeDto(Guid id)
        {
            return GenericRepository.Get<CanteenPlateTypeDto>(id);
        }

        public bool AddCanteenPlateTypeDto(CanteenPlateTypeDto dto)
        {
            return GenericRepository.Insert<CanteenPlateTypeDto>(dto);
        }

        /// <summary>
        /// No check is made that the record exists before updating. The repository's result reports
        /// the outcome.
        /// </summary>
        public bool UpdateCanteenPlateTypeDto(CanteenPlateTypeDto dto)
        {
            return GenericRepository.Update<CanteenPlateTypeDto>(dto);
        }

        public bool DeleteCanteenPlateTypeDto(Guid id)
        {
            return GenericRepository.Delete<CanteenPlateTypeDto>(id);
        }
        #endregion

        #region CareerFunctionDto

        /// <summary>
        /// Career functions are fully enumerated at call time. An empty store gives Count 0.
        /// </summary>
        public List<CareerFunctionDto> GetAllCareerFunctionDto()
        {
            return GenericRepository.GetAll<CareerFunctionDto>().ToList();
        }

        public CareerFunctionDto GetCareerFunctionDto(Guid id)
        {
            return GenericRepository.Get<CareerFunctionDto>(id);
        }

        /// <summary>
        /// The DTO is inserted unchanged, and the repository's bool is passed back.
        /// </summary>
        public bool AddCareerFunctionDto(CareerFunctionDto dto)
        {
            return GenericRepository.Insert<CareerFunctionDto>(dto);
        }

        public bool UpdateCareerFunctionDto(CareerFunctionDto dto)
        {
            return GenericRepository.Update<CareerFunctionDto>(dto);
        }

        public bool DeleteCareerFunctionDto(Guid id)
        {
            return GenericRepository.Delete<CareerFunctionDto>(id);
        }
        #endregion
        #region CityDto

        /// <summary>
        /// Cities are returned as a caller-owned List built by a single ToList over GetAll.
        /// </summary>
        public List<CityDto> GetAllCityDto()
        {
            return GenericRepository.GetAll<CityDto>().ToList();
        }

        public CityDto GetCityDto(Guid id)
        {
            return GenericRepository.Get<CityDto>(id);
        }

        /// <summary>
        /// The city is inserted as given. Two calls with equal content result in two Insert calls.
        /// </summary>
        public bool AddCityDto(CityDto dto)
        {
            return GenericRepository.Insert<CityDto>(dto);
        }

        public bool UpdateCityDto(CityDto dto)
        {
            return GenericRepository.Update<CityDto>(dto);
        }

        public bool DeleteCityDto(Guid id)
        {
            return GenericRepository.Delete<CityDto>(id);
        }
        #endregion

        #region CloudServiceDto

        /// <summary>
        /// Cloud services are read once per call into a new List.
        /// </summary>
        public List<CloudServiceDto> GetAllCloudServiceDto()
        {
            return GenericRepository.GetAll<CloudServiceDto>().ToList();
        }

        public CloudServiceDto GetCloudServiceDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceDto>(id);
        }

        public bool AddCloudServiceDto(CloudServiceDto dto)
        {
            return GenericRepository.Insert<CloudServiceDto>(dto);
        }

        /// <summary>
        /// The whole CloudServiceDto is passed to Update, which sets the stored state.
        /// </summary>
        public bool UpdateCloudServiceDto(CloudServiceDto dto)
        {
            return GenericRepository.Update<CloudServiceDto>(dto);
        }

        public bool DeleteCloudServiceDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceDto>(id);
        }
        #endregion

        #region CloudServiceEmployeeDto

        /// <summary>
        /// Each call re-reads the links between cloud services and employees into a fresh list.
        /// </summary>
        public List<CloudServiceEmployeeDto> GetAllCloudServiceEmployeeDto()
        {
            return GenericRepository.GetAll<CloudServiceEmployeeDto>().ToList();
        }

        public CloudServiceEmployeeDto GetCloudServiceEmployeeDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceEmployeeDto>(id);
        }

        /// <summary>
        /// This inserts under CloudServiceEmployeeDto without checking that the referenced service
        /// or employee exists.
        /// </summary>
        public bool AddCloudServiceEmployeeDto(CloudServiceEmployeeDto dto)
        {
            return GenericRepository.Insert<CloudServiceEmployeeDto>(dto);
        }

        public bool UpdateCloudServiceEmployeeDto(CloudServiceEmployeeDto dto)
        {
            return GenericRepository.Update<CloudServiceEmployeeDto>(dto);
        }

        public bool DeleteCloudServiceEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceEmployeeDto>(id);
        }
        #endregion

        #region CloudServiceTypeDto

        /// <summary>
        /// Cloud service types are materialized immediately by ToList.
        /// </summary>
        public List<CloudServiceTypeDto> GetAllCloudServiceTypeDto()
        {
            return GenericRepository.GetAll<CloudServiceTypeDto>().ToList();
        }

        public CloudServiceTypeDto GetCloudServiceTypeDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceTypeDto>(id);
        }

        public bool AddCloudServiceTypeDto(CloudServiceTypeDto dto)
        {
            return GenericRepository.Insert<CloudServiceTypeDto>(dto);
        }

        /// <summary>
        /// Update is forwarded unchanged, and the bool result is the repository's.
        /// </summary>
        public bool UpdateCloudServiceTypeDto(CloudServiceTypeDto dto)
        {
            return GenericRepository.Update<CloudServiceTypeDto>(dto);
        }

        public bool DeleteCloudServiceTypeDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceTypeDto>(id);
        }
        #endregion

        #region CommandsDeviceDto

        /// <summary>
        /// Device commands are listed in whatever order GetAll yields, since no ordering is applied
        /// here.
        /// </summary>
        public List<CommandsDeviceDto> GetAllCommandsDeviceDto()
        {
            return GenericRepository.GetAll<CommandsDeviceDto>().ToList();
        }

        public CommandsDeviceDto GetCommandsDeviceDto(Guid id)
        {
            return GenericRepository.Get<CommandsDeviceDto>(id);
        }

        public bool AddCommandsDeviceDto(CommandsDeviceDto dto)
        {
            return GenericRepository.Insert<CommandsDeviceDto>(dto);
        }

        /// <summary>
        /// The command DTO is sent whole to Update.
        /// </summary>
        public bool UpdateCommandsDeviceDto(CommandsDeviceDto dto)
        {
            return GenericRepository.Update<CommandsDeviceDto>(dto);
        }

        public bool DeleteCommandsDeviceDto(Guid id)
        {
            return GenericRepository.Delete<CommandsDeviceDto>(id);
        }
        #endregion

        #region CommandsDevicesTypeDto

        /// <summary>
        /// Command-device types are fully enumerated into a new List on each call.
        /// </summary>
        public List<CommandsDevicesTypeDto> GetAllCommandsDevicesTypeDto()
        {
            return GenericRepository.GetAll<CommandsDevicesTypeDto>().ToList();
        }

        public CommandsDevicesTypeDto GetCommandsDevicesTypeDto(Guid id)
        {
            return GenericRepository.Get<CommandsDevicesTypeDto>(id);
        }

        /// <summary>
        /// The insert goes through with the explicit CommandsDevicesTypeDto argument, and the bool
        /// result is returned unchanged.
        /// </summary>
        public bool AddCommandsDevicesTypeDto(CommandsDevicesTypeDto dto)
        {
            return GenericRepository.Insert<CommandsDevicesTypeDto>(dto);
        }

        public bool UpdateCommandsDevicesTypeDto(CommandsDevicesTypeDto dto)
        {
            return GenericRepository.Update<CommandsDevicesTypeDto>(dto);
        }

        public bool DeleteCommandsDevicesTypeDto(Guid id)
        {
            return GenericRepository.Delete<CommandsDevicesTypeDto>(id);
        }
        #endregion

        #region CompensatoryBreakManualAdjustmentDto

        /// <summary>
        /// Manual adjustments come back as a list of shared references. Editing an element edits
        /// the object the repository yielded.
        /// </summary>
        public List<CompensatoryBreakManualAdjustmentDto> GetAllCompensatoryBreakManualAdjustmentDto()
        {
            return GenericRepository.GetAll<CompensatoryBreakManualAdjustmentDto>().ToList();
        }

        public CompensatoryBreakManualAdjustmentDto GetCompensatoryBreakManualAdjustmentDto(Guid id)
        {
            return GenericRepository.Get<CompensatoryBreakManualAdjustmentDto>(id);
        }

        /// <summary>
        /// An adjustment is inserted exactly as the caller built it, with no validation of its
        /// values here.
        /// </summary>
        public bool AddCompensatoryBreakManualAdjustmentDto(CompensatoryBreakManualAdjustmentDto dto)
        {
            return GenericRepository.Insert<CompensatoryBreakManualAdjustmentDto>(dto);
        }

        public bool UpdateCompensatoryBreakManualAdjustmentDto(CompensatoryBreakManualAdjustmentDto dto)
        {
            return GenericRepository.Update<CompensatoryBreakManualAdjustmentDto>(dto);
        }

        public bool DeleteCompensatoryBreakManualAdjustmentDto(Guid id)
        {
            return GenericRepository.Delete<CompensatoryBreakManualAdjustmentDto>(id);
        }
        #endregion

        #region ConstructionCostCenterDto

        /// <summary>
        /// Construction cost centers are read through GetAll and ToList, so an empty store yields
        /// Count 0.
        /// </summary>
        public List<ConstructionCostCenterDto> GetAllConstructionCostCenterDto()
        {
            return GenericRepository.GetAll<ConstructionCostCenterDto>().ToList();
        }

        public ConstructionCostCenterDto GetConstructionCostCenterDto(Guid id)
        {
            return GenericRepository.Get<ConstructionCostCenterDto>(id);
        }

        /// <summary>
        /// Insert is called with ConstructionCostCenterDto as T, and its bool is returned directly.
        /// </summary>
        public bool AddConstructionCostCenterDto(ConstructionCostCenterDto dto)
        {
            return GenericRepository.Insert<ConstructionCostCenterDto>(dto);
        }

        public bool UpdateConstructionCostCenterDto(ConstructionCostCenterDto dto)
        {
            return GenericRepository.Update<ConstructionCostCenterDto>(dto);
        }

        public bool DeleteConstructionCostCenterDto(Guid id)
        {
            return GenericRepository.Delete<ConstructionCostCenterDto>(id);
        }
        #endregion

        #region ConstructionDeviceDto

        /// <summary>
        /// Construction devices are materialized into a new List on each call. Later repository
        /// changes do not appear in a list already returned.
        /// </summary>
        public List<ConstructionDeviceDto> GetAllConstructionDeviceDto()
        {
            return GenericRepository.GetAll<ConstructionDeviceDto>().ToList();
        }

        public ConstructionDeviceDto GetConstructionDeviceDto(Guid id)
        {
            return GenericRepository.Get<ConstructionDeviceDto>(id);
        }

        /// <summary>
        /// The device DTO is passed unchanged to Insert, and the repository's success flag is the
        /// only result.
        /// </summary>
        public bool AddConstructionDeviceDto(ConstructionDeviceDto dto)
        {
            return GenericRepository.Insert<ConstructionDeviceDto>(dto);
        }
        #endregion
    }
}
