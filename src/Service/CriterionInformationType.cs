/*
 * Classifies a criterion by whether it targets a simple or complex data type or a simple or
 * complex mapping type. The values start at one, so zero is not a member.
 */
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Service;
using System.ServiceModel;
using System.Security.Cryptography;
using CALRIBEX.ASF.Data;
using CALRIBEX.ASF.Config;

namespace CALRIBEX.LANVARO.Service
{
    public enum CriterionInformationType
    {
        SimpleDataTypeCriterion = 1,
        ComplexDataTypeCriterion = 2,
        SimpleMappingTypeCriterion = 3,
        ComplexMappingTypeCriterion = 4
    }
}
