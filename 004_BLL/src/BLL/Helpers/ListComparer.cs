/*
 * Compares objects of type T by a set of public properties named at construction, looking each one
 * up once by reflection. Equals walks all stored properties, while GetHashCode uses only the last
 * one resolved, which keeps equal objects on equal hashes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Reports;

namespace BLL.Helpers
{
    public class ListComparer<T> : IEqualityComparer<T>
    {
        private PropertyInfo _propertyInfo;
        private ArrayList _arrayListPropertyList = new ArrayList();

        /// <summary>
        /// constructor that takes one or more property names as string arguments.
        /// </summary>
        public ListComparer(params string[] propertyName)
        {
            foreach (string pName in propertyName)
            {
                _propertyInfo = typeof(T).GetProperty(pName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
                int I = _arrayListPropertyList.Add(_propertyInfo);
            }//foreach

            // Passing no names leaves _propertyInfo null and throws here; the check sees only the
            // property found for the last name.
            if (_propertyInfo == null)
            {
                throw new ArgumentException(string.Format(StringTable.Get(902776), propertyName, typeof(T)));
            }
        }//constructor

        /// <summary>
        /// this method compares the two objects by invoking those passed property names.
        /// </summary>
        public bool Equals(T x, T y)
        {
            bool areEqual = true;
            foreach (PropertyInfo _propertyinfo in _arrayListPropertyList)
            {
                object _xValue = _propertyinfo.GetValue(x, null);
                object _yValue = _propertyinfo.GetValue(y, null);
                areEqual = areEqual && (_xValue != null ? _xValue.Equals(_yValue) : _yValue == null);
                // Once x's value is null the result is final: true if y's value is null too,
                // otherwise false, and later properties are not compared.
                if (_xValue == null)
                    return areEqual;
            }//foreach
            return areEqual;
        }//Equals
        public int GetHashCode(T obj)
        {
            object _objValue = _propertyInfo.GetValue(obj, null);
            if (_objValue == null) return 0;
            else return _objValue.GetHashCode();
        }//GetHashcode
    }//Comparer class
}
