-- Rows the program looks up by fixed id (time.track.logic.Oids, SharedUtils movement types).
INSERT INTO [Department] ([idDepartment], [name], [description], [code]) VALUES ('623e6c22-5f51-469d-851e-818b95d5bf33', 'Empresa', 'Empresa', '0');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('1a0b6c22-fe48-4997-8532-4454cb918a6b', N'Falta', N'Falta', 'F', 'F', 'White', 'Black');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('d93450df-d8f5-45c1-a4c9-2eedd76211a0', N'Falta (horário fixo)', N'Falta (horário fixo)', 'FHF', 'FHF', 'White', 'Black');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('43caaab6-a41d-4f10-b05a-ed73bf32b5b2', N'Atraso', N'Atraso', 'AT', 'AT', 'White', 'Black');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('8443da48-2237-4185-87ff-be7c057c1ba4', N'Saída antecipada', N'Saída antecipada', 'SA', 'SA', 'White', 'Black');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('7c253d16-fb14-4293-b2a6-0a889eff9161', N'Banco de horas', N'Banco de horas', 'BH', 'BH', 'White', 'Black');
INSERT INTO [Reasons] ([idReasons], [name], [description], [code], [abbreviation], [backColor], [textColor]) VALUES ('ca6ec325-0c6a-4ab0-a81c-631de8e8e453', N'Falta justificada', N'Falta justificada', 'FJ', 'FJ', 'White', 'Black');
INSERT INTO [Roles] ([idRoles], [name], [description], [timeRole], [accessRole], [onlyIsData]) VALUES ('a654b5a3-ff08-4eec-bb27-f4f748607f2a', N'Administrador', N'Administrador', 1, 1, -1);
INSERT INTO [Roles] ([idRoles], [name], [description], [timeRole], [accessRole], [onlyIsData]) VALUES ('55f12758-fb79-4987-b413-5d8801f2e930', N'Funcionário', N'Funcionário', 1, 0, -1);
INSERT INTO [Roles] ([idRoles], [name], [description], [timeRole], [accessRole], [onlyIsData]) VALUES ('96dcf6c2-2755-44fc-9eca-b8f670978880', N'Funcionário Marketing', N'Funcionário Marketing', 1, 0, -1);
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('47dbbf47-5a16-4c7b-85eb-f85f88e83cce', N'Entrada');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('15fdeb65-f005-4af2-bce3-b65007b2044a', N'Saída');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('e1129b5a-e175-4e50-8a4c-01a4f89d5a53', N'Entrada de pausa');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('0570cc01-35b1-4060-a64b-dc047fcb5276', N'Saída de pausa');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('efbee471-0088-4938-b963-2d3ef7b63a55', N'Entrada de horas extra');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('537680e4-965b-4464-a75d-9571fca36bb5', N'Saída de horas extra');
INSERT INTO [MovimentsType] ([idMovimentsType], [name]) VALUES ('84d060d0-e5a8-45f9-b867-5f3553d9418c', N'Início de tarefa');
-- The day without a schedule (Oids.idSchedules): a profile day with no plan is calculated on it.
INSERT INTO [Schedules] ([IdSchedules], [Name], [Abbreviation], [Isento], [StartPreviousDay], [HourToChangeDay], [MinWorkHours], [Enabled]) VALUES ('0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af', N'Sem horário', '', 0, 0, '2001-01-01 00:00:00', '2001-01-01 00:00:00', 1);
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('251f5dce-f1e7-43be-bca9-519c38ddd3a5', 'Portal Absences Read', 'Portal Absences Read');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('2cb387cc-2bed-44d7-bed9-03e01fe2f3d5', 'Portal Configurations Auxiliary Tables Cost Center Create', 'Portal Configurations Auxiliary Tables Cost Center Create');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('d3cc4bc7-c70e-4e7e-b493-698538bd9174', 'Portal Configurations Auxiliary Tables Cost Center Update', 'Portal Configurations Auxiliary Tables Cost Center Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('bf8ed0a7-be12-44f0-9209-04885cb20241', 'Portal Configurations Change Password', 'Portal Configurations Change Password');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('b23f1e19-4ac4-438e-bed4-056bfed68bbd', 'Portal Configurations Departments Create', 'Portal Configurations Departments Create');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('8db3e78a-49c6-412d-a530-4a077a500986', 'Portal Configurations Departments Update', 'Portal Configurations Departments Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('d9da2a0b-5016-452f-9a0a-0d1b1db18e6c', 'Portal Configurations Devices Create', 'Portal Configurations Devices Create');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('5e5fc65c-2202-4982-a723-1adc2f16e47b', 'Portal Configurations Devices Read', 'Portal Configurations Devices Read');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('1e6df4ed-5ee3-4d83-abeb-cf3af24af09d', 'Portal Configurations Devices Update', 'Portal Configurations Devices Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('bb8796ba-1918-4add-8c75-99259abcd010', 'Portal Configurations Holidays Create', 'Portal Configurations Holidays Create');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('fe4f0ada-676e-479a-8834-17b5fb2b46c6', 'Portal Configurations Holidays Delete', 'Portal Configurations Holidays Delete');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('37bcef6f-3993-4f56-83c5-cc0561f3df97', 'Portal Configurations Holidays Read', 'Portal Configurations Holidays Read');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('18dbe75b-27af-4a8c-828c-1e9188a68ed7', 'Portal Configurations Holidays Update', 'Portal Configurations Holidays Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('8d1277c2-5640-4362-af41-4195dd591cd4', 'Portal Dashboard', 'Portal Dashboard');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('8045c245-5ecf-4cfe-b9e2-169a9b4cc637', 'Portal Day Resume', 'Portal Day Resume');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('68b7c8ee-6294-4a1e-b529-a4d1d67df942', 'Portal Material Requisition', 'Portal Material Requisition');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('04bc17cb-7d64-4ffd-a2a6-9a138f3b4164', 'Portal Month Resume', 'Portal Month Resume');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('9dd5304e-e648-4722-a747-db9d99a1ec8b', 'Portal Moviments Read', 'Portal Moviments Read');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('817ac8d5-439c-4e69-8df9-11a6e3973844', 'Portal Moviments Update', 'Portal Moviments Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('33c723b9-59e7-4949-8494-4a260b08c48f', 'Portal Scales Create', 'Portal Scales Create');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('a9e92dbb-197f-437f-92bf-f7a4d2708ff8', 'Portal Scales Read', 'Portal Scales Read');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('c528c6ca-9def-435d-a995-6ba73f16d9fd', 'Portal Scales Update', 'Portal Scales Update');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('205f69ea-c028-4c40-a70d-b6e6539c967c', 'Portal Tracking Requests', 'Portal Tracking Requests');
INSERT INTO [Functions] ([idFunctions], [name], [description]) VALUES ('d60b6b12-c4fc-444d-ae3f-7219328434a8', 'Portal Vacations Read', 'Portal Vacations Read');
-- The first login: user admin, password admin (MD5), administrator role, on an employee of the root department.
INSERT INTO [Employees] ([idEmployees], [number], [name], [idDepartment], [enable]) VALUES ('60b2c737-44ad-44d2-adeb-797a69213ab0', 0, 'Administrador', '623e6c22-5f51-469d-851e-818b95d5bf33', 1);
INSERT INTO [Users] ([idUsers], [name], [username], [password], [active], [idEmployees], [automaticApproval], [changePasswordNextLogin], [adminApproval], [need2FA], [allReasonsAvailable], [allScalesAvailable], [allSectorsAvailable]) VALUES ('0b9e7a52-3c1d-4f6e-9a8b-5d2c1e0f4a37', 'Administrador', 'admin', '21232f297a57a5a743894a0e4a801fc3', 1, '60b2c737-44ad-44d2-adeb-797a69213ab0', 1, 0, -1, 0, 1, 1, 1);
INSERT INTO [UsersRoles] ([idUserRole], [idUser], [idRole], [idUsers], [idRoles]) VALUES ('5f1c2b8e-7d4a-4e93-b6a1-2c9d8e7f6a10', '0b9e7a52-3c1d-4f6e-9a8b-5d2c1e0f4a37', 'a654b5a3-ff08-4eec-bb27-f4f748607f2a', '0b9e7a52-3c1d-4f6e-9a8b-5d2c1e0f4a37', 'a654b5a3-ff08-4eec-bb27-f4f748607f2a');
-- Audit types: the resources column names the text pattern (Shared.Rm_GetString) of each audit line.
INSERT INTO [SystemAuditType] ([idSystemAuditType], [name], [resources]) VALUES ('4a6e396f-1d89-4f5d-b315-097aa408b855', N'Add', 'AuditTypeAdd');
INSERT INTO [SystemAuditType] ([idSystemAuditType], [name], [resources]) VALUES ('4a6e396f-1d89-4f5d-b315-097aa408b856', N'Open record', 'AuditTypeOpen');
INSERT INTO [SystemAuditType] ([idSystemAuditType], [name], [resources]) VALUES ('4a6e396f-1d89-4f5d-b315-097aa408b857', N'Change', 'AuditTypeChange');
INSERT INTO [SystemAuditType] ([idSystemAuditType], [name], [resources]) VALUES ('4a6e396f-1d89-4f5d-b315-097aa408b858', N'Delete', 'AuditTypeDelete');
INSERT INTO [SystemAuditType] ([idSystemAuditType], [name], [resources]) VALUES ('4a6e396f-1d89-4f5d-b315-097aa408b859', N'View', 'AuditTypeView');
-- Parameters whose value the logic reads as text without a null check (days of week, e.g. '1,7'; empty: none).
INSERT INTO [Parameters] ([idParameters], [name], [value], [defaultValue]) VALUES ('b7f0c1a2-6d3e-4f58-9a1b-2c3d4e5f6a01', 'HourPackageDayToUse', '', '');
INSERT INTO [Parameters] ([idParameters], [name], [value], [defaultValue]) VALUES ('b7f0c1a2-6d3e-4f58-9a1b-2c3d4e5f6a02', 'HourPackageDayToUseNegative', '', '');
INSERT INTO [Parameters] ([idParameters], [name], [value], [defaultValue]) VALUES ('b7f0c1a2-6d3e-4f58-9a1b-2c3d4e5f6a03', 'ExtraHourNightShift', '2001-01-01 22:00:00', '2001-01-01 22:00:00');
INSERT INTO [Parameters] ([idParameters], [name], [value], [defaultValue]) VALUES ('b7f0c1a2-6d3e-4f58-9a1b-2c3d4e5f6a04', 'ExtraHourNightShiftEnd', '2001-01-01 07:00:00', '2001-01-01 07:00:00');
-- The flags of the reasons above, which the logic converts without a null check (the defaults of ReasonDto).
UPDATE [Reasons] SET [WorkDays] = 1, [MinDuration] = 0, [MaxDuration] = 0, [CalendarDays] = 0, [NeedContingent] = 0, [CountAbsenteeism] = 0, [DiscountFromExpectedHours] = 0, [AdjustFixedPeriod] = 0, [SeparateFixedPeriod] = 0, [DiscountFromPackageHours] = 0, [DiscountFromVacations] = 0, [CountAsPresence] = 0, [CountToMealAllowance] = 0, [DiscountFromSalary] = 0, [JustifiedAbsences] = 0, [DiscountMealAllowance] = 0, [CountBalanceReport] = 0, [DiscountBalanceReport] = 0, [DiscountFromCompensatoryBreak] = 0, [DiscountFromVacationsNextYear] = 0, [ShowInVacations] = 0, [BackColorYellowExportGerhup] = 0, [DifferentColorsWhenMovements] = 0, [AlertsWhenMovements] = 0, [AllowEditHours] = 0, [AddToEffectiveHours] = 1, [CountToEffectiveHours] = 1, [IsExported] = 1, [StandardReason] = 0, [NumberOfApprovalsRequired] = 0, [AllSuperiorLevels] = 1, [MinDurationMinutes] = 0, [MaxDurationMinutes] = 0, [GroupOnExport] = 0, [ExportedInDays] = 0, [DeleteVacationDay] = 0, [MandatoryAddJustificationDocument] = 0, [AbsenceTimeIsAddedToTheEffectiveHoursColumn] = 0, [AddAbsencesOnHolidaysIfHaveSchedule] = 0, [CountAsDayOff] = 0;
