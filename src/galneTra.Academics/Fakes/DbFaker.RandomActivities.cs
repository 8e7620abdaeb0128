/*
 * Streams fake activities for one school as ActivityModel objects. It pulls raw activities from
 * the study faker and maps each one through AutoMapper one at a time, so callers get each item as
 * soon as it is mapped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using galneTra.Academics.Finance.Fakes;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Schools.Fakes;
using galneTra.Academics.Studies.Fakes;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Platform.Models.Shared.Definition;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace galneTra.Academics.Fakes
{
    public partial class DbFaker : Fake, IDbFaker
    {
        public async IAsyncEnumerable<ActivityModel> RandomActivities(long schoolId)
        {
            // The study faker's sequence is read lazily, so nothing is generated or mapped until
            // the caller awaits the next item.
            foreach (var activity in _studyFaker.RandomActivities(schoolId))
            {
                yield return _mapper.Map<ActivityModel>(activity);
            }

            // This await runs only after the last item has been yielded and adds no delay. It
            // gives the async iterator an await, which avoids the compiler warning about async
            // methods with none.
            await Task.CompletedTask;
        }
    }
}
