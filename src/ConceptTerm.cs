/*
 * Holds a concept string and a field string, both null until they are assigned through the
 * read-write properties.
 */
using System;

namespace VSESOA.Index
{
    public class ConceptTerm
    {
        private String concept;
        private String field;

        public ConceptTerm()
        {
        }

        public String Concept
        {
            get
            {
                return concept;
            }
            set
            {
                concept = value;
            }
        }
        public String Field
        {
            get
            {
                return field;
            }
            set
            {
                field = value;
            }
        }
    }
}
