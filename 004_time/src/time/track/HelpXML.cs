/*
 * Sixteen classes share one shape, each a plain XmlSerializer target holding two strings that are
 * read from and written to the attributes pt and en of one XML element. None has methods, explicit
 * constructors or shared state. Each relies on the implicit public parameterless constructor,
 * which XmlSerializer needs to create an instance before it sets properties. The shapes match, but
 * the types are not interchangeable to the serializer, which builds its mapping from the declared
 * type.
 */
namespace time.track
{
    /// <summary>
    /// Like every class here, it sets no element or root name. When serialized on its own, its
    /// element takes the class name, HelpXMLAuxiliarTables; when it is used as a member of another
    /// type, that member's mapping decides the name.
    /// </summary>
    public class HelpXMLAuxiliarTables
    {
        #region Дополнительные таблицы

        /// <summary>
        /// The attribute name is given explicitly, so renaming the property leaves the XML
        /// unchanged. An absent pt attribute leaves the property null after deserialization, and a
        /// null value is left out on serialization rather than written as an empty attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        /// <summary>
        /// The same rules hold as for pt. Quotes, ampersands and angle brackets are escaped by the
        /// serializer on write and unescaped on read, so the value may hold arbitrary text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLDepartmentsEdit
    {
        #region Подразделения

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLCostCentersEdit
    {
        #region Центры затрат

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepAllEmployeesDetails
    {
        #region Общая информация

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepEmployeesDetails
    {
        #region Сотрудники

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepEmployeesSchedules
    {
        #region Расписание сотрудников

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepAllEmployeesWorkHours
    {
        #region Часы работы

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    /// <summary>
    /// Only its region label and name differ from HelpXMLRepAllEmployeesWorkHours. The XML shape is
    /// identical, so a document written for one parses into the other if the element names agree.
    /// </summary>
    public class HelpXMLRepAllEmployeesWorkHoursVh
    {
        #region Часы работы в ВходВыход

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion

    }

    public class HelpXMLEmplMonthWorkResume
    {
        #region Итог за месяц

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion

    }

    public class HelpXMLRepAllEmployeesExtraHours
    {
        #region Переработки

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepEmployeesExtraHoursParam
    {
        #region Параметры переработки

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepEmplExtraHoursNightShift
    {
        #region Переработки в ночную смену

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }


    /// <summary>
    /// The class name, spelled as it stands, is the default element name. Renaming the class
    /// changes which elements this type matches when it is serialized as a root.
    /// </summary>
    public class HelpXMLRepAllEmployeesVacacions
    {
        #region Отпуск

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepAllEmployeesAbsences
    {
        #region Отсутствие

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    public class HelpXMLRepAllEmployeesAbsencesTypes
    {
        #region Отсутствие (по типам)

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }

    /// <summary>
    /// There is no shared base type or collection to extend, so a further entry needs another class
    /// with this same two-attribute shape.
    /// </summary>
    public class HelpXMLRepAllEmployeesAbsencesAllYear
    {
        #region Отсутствие за весь год

        [System.Xml.Serialization.XmlAttributeAttribute("pt")]
        public string pt { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("en")]
        public string en { get; set; }

        #endregion
    }
}
