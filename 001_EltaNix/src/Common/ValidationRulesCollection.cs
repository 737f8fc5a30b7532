/*
 * Names a plain List of WPF ValidationRule objects, adding no behavior of its own.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace EltaNix.Common
{
    public class ValidationRulesCollection : List<ValidationRule>
    {
        public ValidationRulesCollection()
        {
        }
    }
}
