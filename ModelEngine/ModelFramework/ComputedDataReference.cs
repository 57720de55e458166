using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Data.Ct2012;
using Extensions;
using Microsoft.Scripting.Hosting;
using ModelEngine;

namespace ModelFramework
{
    /// <summary>
    /// Columns computed from Python expressions over other references' columns. "expressions" lists
    /// (column name, expression) pairs; they are computed in that order, so an expression may use a
    /// column computed before it. Values are numbers (comparisons give 1 or 0); the person types
    /// and tour purposes are named constants. AllData holds one row: the values last computed.
    /// </summary>
    public class ComputedDataReference : DataReference
    {
        private readonly CompiledCode[] expressions;
        private readonly ScriptScope scope;

        public ComputedDataReference(Dictionary<string, object> parameters, PythonManager python) : base(parameters)
        {
            var pairs = GetParameter("expressions").To<List<string[]>>();
            dataNames = pairs.Select(p => p[0]).ToArray();
            expressions = pairs.Select(p => python.CompileExpression(p[1])).ToArray();
            scope = python.CreateScope();
            foreach (PersonType type in Enum.GetValues(typeof(PersonType)))
            {
                scope.SetVariable(type.ToString(), (double)type);
            }
            foreach (TourPurpose purpose in Enum.GetValues(typeof(TourPurpose)))
            {
                scope.SetVariable(purpose.ToString(), (double)purpose);
            }
            allData = new[] { new double[dataNames.Length] };
        }

        /// <summary>Gives the expressions a row of another reference, by that reference's column names.</summary>
        public void UpdateFromDataReference(IDataReference reference, IList row)
        {
            for (int i = 0; i < reference.DataNames.Length; i++)
            {
                double number;
                object value = row[i];
                if (value is IConvertible && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    value = number;
                }
                scope.SetVariable(reference.DataNames[i], value);
            }
        }

        /// <summary>Computes the columns in order from the values given so far.</summary>
        public void ComputeColumns()
        {
            var row = (double[])AllData[0];
            for (int i = 0; i < row.Length; i++)
            {
                object value = expressions[i].Execute(scope);
                row[i] = value is bool ? ((bool)value ? 1 : 0) : Convert.ToDouble(value);
                scope.SetVariable(dataNames[i], row[i]);
            }
        }
    }
}
