/*
 * Lets NHibernate store an InvoiceStatus property as one string column that holds the enum's
 * description text rather than its numeric value. Writes go through NullSafeSet, which turns the
 * value into its description with EnumUtility.ToDescription. Reads go through NullSafeGet, which
 * turns the stored text back with EnumUtility.FromDescription. Because the type reports itself as
 * immutable, the copy, cache and merge members pass values through unchanged.
 */
using NHibernate.UserTypes;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using NHibernate;
using NHibernate.SqlTypes;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class InvoiceStatusType : IUserType
    {
        #region IUserType Members

        public object Assemble(object cached, object owner)
        {
            return cached;
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value)
        {
            return value;
        }

        public new bool Equals(object x, object y)
        {
            // Two values that are the same reference, including two nulls, are equal; a null
            // compared with a non-null value is not.
            if (x == y) return true;
            if (x == null) return false;
            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            if (x != null)
                return x.GetHashCode();
            else
                return typeof(bool).GetHashCode() + 473;
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public object NullSafeGet(IDataReader rs, string[] names, object owner)
        {
            names.RequireNotNull("names");

            // Only the first column name is read, which matches the single string column declared
            // in SqlTypes; a database NULL gives a null property.
            object st = NHibernateUtil.String.NullSafeGet(rs, names[0]);
            if (st == null) return null;

            return EnumUtility.FromDescription<InvoiceStatus>(st.ToString());
        }

        public void NullSafeSet(IDbCommand cmd, object value, int index)
        {
            cmd.RequireNotNull("cmd");

            if (value == null)
            {
                ((IDataParameter)cmd.Parameters[index]).Value = DBNull.Value;
            }
            else
            {
                // A non-null value must be an InvoiceStatus, or this cast throws
                // InvalidCastException.
                InvoiceStatus theObject = (InvoiceStatus)value;
                ((IDataParameter)cmd.Parameters[index]).Value = EnumUtility.ToDescription(theObject);
            }
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public Type ReturnedType
        {
            get { return typeof(InvoiceStatus); }
        }

        public SqlType[] SqlTypes
        {
            get
            {
                return new[] { NHibernateUtil.String.SqlType };
            }
        }

        #endregion
    }
}
