using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using galneTra.Data.Generator.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Security.Authorization;

using Microsoft.AspNetCore.Mvc;

namespace galneTra.Data.Generator;

/// <summary>
/// Handles generation of data.
/// </summary>
public partial class DataGenerator : BaseAPI<School, DataGenerator>, IDataGenerator
{
    /// <summary>
    /// Generates fake activities data.
    /// </summary>
    /// <param name="schoolId">
    /// The specified school identifire.
    /// </param>
    /// <returns>
    /// A collection data view model of activity.
    /// </returns>
    public async IAsyncEnumerable<ActivityModel> RandomActivities(long schoolId)
    {
        // Retrieve the fake activity.
        foreach (var o in _studyFaker.RandomActivities(schoolId))
        {
            // Retrieve the data view model.
            yield return Map<ActivityModel>(o);
        }

        // Asynchronously wait for the task to complete.
        await Task.CompletedTask;
    }
}
