/*
 * Defines three Entity Framework entity classes that map the conceptual types applications,
 * screenshots and statuses in the dataModel namespace onto CLR objects. Each class is built
 * through a static factory that sets only its long key, and every other column is a nullable long
 * or a string. Every property setter wraps the field assignment between ReportPropertyChanging and
 * ReportPropertyChanged, which is how the inherited EntityObject change tracking learns that a
 * column must be written on the next save. Only the key setters skip both notifications when the
 * new value equals the current one.
 */
namespace Watchover_Core.DataModel {
    
    #region Entities
    
    /// <summary>
    /// Name and NamespaceName must match the entity type in the model's conceptual schema, or the
    /// framework cannot pair this class with it. IsReference=true makes the DataContractSerializer
    /// write an object once and refer to it after that, instead of repeating it.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="dataModel", Name="applications")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class applications : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new applications object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static applications Createapplications(long id) {
            // The factory goes through the id setter, so it raises the same notifications as any
            // later assignment, except for id 0: a new object's _id already starts at 0, and the
            // setter skips unchanged values.
            applications applications = new applications();
            applications.id = id;
            // Only id is set; name, onsecs and activesecs stay null until assigned.
            return applications;
        }
        private long _id;
        /// <summary>
        /// EntityKeyProperty=true marks id as the key the context uses to identify this object, and
        /// IsNullable=false means the column must always hold a value.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long id {
            get {
                return _id;
            }
            set {
                // The equality guard keeps a repeated assignment of the same key from raising
                // notifications; changing the key of an entity the context already tracks as
                // unchanged or modified is rejected by the Entity Framework during the changing
                // notification.
                if ((_id != value)) {
                    // Runs before the field changes so the tracker can record the original value.
                    ReportPropertyChanging("id");
                    // For a long, SetValidValue returns the value as given.
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // Signals the change once the field holds the new value.
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Nullable<long> _onsecs;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> onsecs {
            get {
                return _onsecs;
            }
            // Unlike id, this setter has no equality guard, so assigning the same value still
            // raises both notifications and the property is reported as changed.
            set {
                ReportPropertyChanging("onsecs");
                _onsecs = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("onsecs");
            }
        }
        private string _name;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return _name;
            }
            set {
                ReportPropertyChanging("name");
                // The second argument says null is allowed; with false, assigning null would throw
                // a ConstraintException.
                _name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("name");
            }
        }
        /// <summary>
        /// Same pattern as onsecs: a nullable long that is reported as changed on every assignment.
        /// </summary>
        private global::System.Nullable<long> _activesecs;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> activesecs {
            get {
                return _activesecs;
            }
            set {
                ReportPropertyChanging("activesecs");
                _activesecs = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("activesecs");
            }
        }
    }
    
    /// <summary>
    /// Mapped to the screenshots entity type; the serialization attributes behave as on
    /// applications.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="dataModel", Name="screenshots")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class screenshots : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new screenshots object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static screenshots Createscreenshots(long id) {
            // As with applications, a new instance starts with key 0, so Createscreenshots(0)
            // raises no notifications while Createscreenshots(5) raises both.
            screenshots screenshots = new screenshots();
            screenshots.id = id;
            return screenshots;
        }
        /// <summary>
        /// Entity key of a screenshot row; the setter follows the same unchanged-value rule as
        /// applications.id.
        /// </summary>
        private long _id;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long id {
            get {
                return _id;
            }
            set {
                // Assigning the current key does nothing; any other value goes through the
                // tracker's key check.
                if ((_id != value)) {
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// The model sets no range here, so any long or null is stored as given.
        /// </summary>
        private global::System.Nullable<long> _date;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> date {
            get {
                return _date;
            }
            set {
                ReportPropertyChanging("date");
                _date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("date");
            }
        }
        /// <summary>
        /// day, width and height follow the same always-report setter pattern as date.
        /// </summary>
        private global::System.Nullable<long> _day;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> day {
            get {
                return _day;
            }
            set {
                ReportPropertyChanging("day");
                _day = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("day");
            }
        }
        private global::System.Nullable<long> _width;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> width {
            get {
                return _width;
            }
            set {
                ReportPropertyChanging("width");
                _width = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("width");
            }
        }
        private global::System.Nullable<long> _height;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> height {
            get {
                return _height;
            }
            set {
                ReportPropertyChanging("height");
                _height = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("height");
            }
        }
        /// <summary>
        /// Nullable string column; the setter passes true to SetValidValue so null is accepted.
        /// </summary>
        private string _filename;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string filename {
            get {
                return _filename;
            }
            set {
                ReportPropertyChanging("filename");
                _filename = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("filename");
            }
        }
    }
    
    /// <summary>
    /// Mapped to the statuses entity type, holding a key and three nullable long columns.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="dataModel", Name="statuses")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class statuses : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new statuses object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static statuses Createstatuses(long id) {
            statuses statuses = new statuses();
            statuses.id = id;
            return statuses;
        }
        private long _id;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long id {
            get {
                return _id;
            }
            set {
                if ((_id != value)) {
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// from_date and to_date are independent nullable columns; nothing here requires one to
        /// precede the other or both to be set.
        /// </summary>
        private global::System.Nullable<long> _from_date;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> from_date {
            get {
                return _from_date;
            }
            set {
                ReportPropertyChanging("from_date");
                _from_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("from_date");
            }
        }
        private global::System.Nullable<long> _to_date;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> to_date {
            get {
                return _to_date;
            }
            set {
                ReportPropertyChanging("to_date");
                _to_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("to_date");
            }
        }
        /// <summary>
        /// status is a plain nullable long; nothing in this class limits it to the values of the
        /// State enum.
        /// </summary>
        private global::System.Nullable<long> _status;
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> status {
            get {
                return _status;
            }
            set {
                ReportPropertyChanging("status");
                _status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("status");
            }
        }
    }
    #endregion
    
}
