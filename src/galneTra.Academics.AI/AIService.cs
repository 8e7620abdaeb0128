/*
 * Builds one text prompt for a chat model from three lists of schedule constraints and passes it
 * to ChatGptClient.Ask. Fixed instructions with sample input and output come first. The real
 * constraints follow, written as JSON-shaped text into one StringBuilder: groups inline, then
 * staffs and disciplines through the local AppendConstraints, which shares that builder. The
 * caller writes the closing bracket of each array, so the three sections must be written in this
 * order for the brackets and commas to line up. The finished prompt is sent once, with the role
 * "AI".
 */
using galneTra.Academics.AI;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Models.Hr;
using Standard.AI.OpenAI.Clients.OpenAIs;
using Standard.AI.OpenAI.Models.Configurations;
using Standard.AI.OpenAI.Models.Services.Foundations.ChatCompletions;
using System;
using System.Collections.Generic;
using System.Text;

namespace galneTra.Academics.AI
{
    /// <summary>
    /// Turns the group, staff and discipline schedule constraints into a single prompt and
    /// streams back one result per chat message that the client returns.
    /// </summary>
    public class AIService : BaseAPI
    {
        /// <summary>
        /// Sends the prompt; it is supplied by the constructor and used by every call to Schedule.
        /// </summary>
        private readonly ChatGptClient _chatGptClient;

        public AIService(ChatGptClient chatGptClient, Factory factory) : base(factory)
        {
            _chatGptClient = chatGptClient;
        }

        /// <summary>
        /// As an async iterator, it builds no prompt and sends nothing until the caller starts
        /// enumerating the result. A null list throws when its foreach is reached, and an empty
        /// list writes an array with no entries.
        /// </summary>
        public async IAsyncEnumerable<Schedule> Schedule(List<ScheduleConstraint<Group>> groups, List<ScheduleConstraint<Staff>> staffs, List<ScheduleConstraint<Discipline>> disciplines)
        {
            // Passed to Ask, which sets it as the Role of the single message it sends.
            var role = "AI";

            // Fixed instructions with one sample entry per section and a sample output shape; the
            // real input is appended after the trailing "Input:".
            var question = "You are a teacher and you have to create a schedule for a group of students and staffs while taking into account the constraints of the group, staff and disciplines.The input is a list of constraints for each group, staff and discipline in json format.\"\r\n" +
                "                {\r\n" +
                "                    \"groups\" : [\r\n" +
                "                                    {\r\n" +
                "                                        \"name\" : \"Group 1\",\r\n" +
                "                                        \"time\" : \"morning\",\r\n" +
                "                                        \"days\" : [ \"Monday\", \"Tuesday\", \"Wednesday\", \"Thursday\", \"Friday\" ],\r\n" +
                "                                        \"durationPerDay\" : 4,\r\n" +
                "                                        \"durationPerWeek\" : 20\r\n" +
                "                                    }     \r\n" +
                "                                 ],\r\n" +
                "                    \"staffs\" : [\r\n" +
                "                                    {\r\n" +
                "                                        \"name\" : \"Staff 1\",\r\n" +
                "                                        \"time\" : \"morning\",\r\n" +
                "                                        \"days\" : [ \"Monday\", \"Tuesday\", \"Wednesday\", \"Thursday\", \"Friday\" ],\r\n" +
                "                                        \"durationPerDay\" : 4,\r\n" +
                "                                        \"durationPerWeek\" : 20\r\n" +
                "                                    }     \r\n" +
                "                                 ],\r\n" +
                "                    \"disciplines\" : [\r\n" +
                "                                        {\r\n" +
                "                                            \"name\" : \"Discipline 1\",\r\n" +
                "                                            \"time\" : \"morning\",\r\n" +
                "                                            \"days\" : [ \"Monday\", \"Tuesday\", \"Wednesday\", \"Thursday\", \"Friday\" ],\r\n" +
                "                                            \"durationPerDay\" : 4,\r\n" +
                "                                            \"durationPerWeek\" : 20\r\n" +
                "                                        }     \r\n" +
                "                                     ]\r\n" +
                "                }\r\n" +
                "              \"The output is a list of schedules for each group in the following format:\"\r\n" +
                "                {\r\n" +
                "                    \"group\" : \"Group 1\",\r\n" +
                "                    \"schedule\" : [\r\n" +
                "                                        {\r\n" +
                "                                            \"day\" : \"Monday\",\r\n" +
                "                                            \"time\" : \"morning\",\r\n" +
                "                                            \"discipline\" : \"Discipline 1\",\r\n" +
                "                                            \"staff\" : \"Staff 1\"\r\n" +
                "                                        }     \r\n" +
                "                                   ]\r\n" +
                "                }\r\n" +
                "                \"When asked you should respond in the output format only.Input:";

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("    \"groups\" : [");
            // Each entry after the first starts with a comma, so no entry ends with one and no
            // trailing comma is written: two groups give a line with "{" and then a line with
            // ",{".
            var firstGroup = true;
            foreach (var group in groups)
            {
                stringBuilder.AppendLine(firstGroup ? "                    {" : "                    ,{");
                firstGroup = false;
                stringBuilder.AppendLine($"                        \"name\" : \"{group.Item.Name}\",");
                stringBuilder.AppendLine($"                        \"time\" : \"{group.Time}\",");
                stringBuilder.AppendLine("                        \"days\" : [");
                var firstDay = true;
                foreach (var day in group.Days)
                {
                    // Days follow the same leading-comma rule using the DayOfWeek name, so Monday
                    // then Tuesday are written as "Monday" and then ,"Tuesday", each on its own
                    // line.
                    stringBuilder.AppendLine($"                                    {(firstDay ? "" : ",")}\"{day}\"");
                    firstDay = false;
                }
                stringBuilder.AppendLine("                                 ],");
                // Durations are TimeSpan values written without quotes in TimeSpan's default text
                // form, so four hours appear as 04:00:00 rather than as a plain number.
                stringBuilder.AppendLine($"                        \"durationPerDay\" : {group.DurationPerDay},");
                stringBuilder.AppendLine($"                        \"durationPerWeek\" : {group.DurationPerWeek}");
                stringBuilder.AppendLine("                    }");
            }
            // Closes the groups array; the comma is needed because the staffs key follows.
            stringBuilder.AppendLine("    ],");
            // Staffs and disciplines are written as the groups are, under their own keys.
            AppendConstraints("staffs", staffs, e => e.FullName);
            // AppendConstraints opens its array but never closes it, so the staffs array is closed
            // here, again with a comma because disciplines follow.
            stringBuilder.AppendLine("    ],");
            AppendConstraints("disciplines", disciplines, e => e.Name);
            // Disciplines are the last key, so their array closes without a comma before the outer
            // brace.
            stringBuilder.AppendLine("    ]");
            stringBuilder.AppendLine("}");

            // Concatenation takes the builder's text and places the constraints straight after the
            // instruction text.
            question += stringBuilder;

            // Ask sends one request, and this loop then runs once for each message it yields,
            // which is one per choice in the response.
            await foreach (var chatMessage in _chatGptClient.Ask(role, question))
            {
                yield return null;
            }

            // Writes a "key" : [ line and one entry per constraint into the captured
            // stringBuilder, in the same layout as the groups loop, and leaves the closing bracket
            // to the caller. The name selector supplies the "name" text: FullName for staff and
            // Name for disciplines.
            void AppendConstraints<T>(string key, List<ScheduleConstraint<T>> constraints, Func<T, string> name)
            {
                stringBuilder.AppendLine($"    \"{key}\" : [");
                var first = true;
                foreach (var constraint in constraints)
                {
                    stringBuilder.AppendLine(first ? "                    {" : "                    ,{");
                    first = false;
                    stringBuilder.AppendLine($"                        \"name\" : \"{name(constraint.Item)}\",");
                    stringBuilder.AppendLine($"                        \"time\" : \"{constraint.Time}\",");
                    stringBuilder.AppendLine("                        \"days\" : [");
                    var firstDay = true;
                    foreach (var day in constraint.Days)
                    {
                        stringBuilder.AppendLine($"                                    {(firstDay ? "" : ",")}\"{day}\"");
                        firstDay = false;
                    }
                    stringBuilder.AppendLine("                                 ],");
                    stringBuilder.AppendLine($"                        \"durationPerDay\" : {constraint.DurationPerDay},");
                    stringBuilder.AppendLine($"                        \"durationPerWeek\" : {constraint.DurationPerWeek}");
                    stringBuilder.AppendLine("                    }");
                }
            }
        }
    }
}
