using System;
using log4net;
using Newtonsoft.Json;
using Reporting.Api.Client.Senders;
using Reporting.Api.Client.Senders.ChannelQueue;
using Reporting.Api.Client.Senders.ChannelThrottlers;
using Reporting.Api.Models.ClientModels.Transport.Events;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Reports;
using Xunit;

namespace Reporting.Api.Client.Tests
{
    public class ReportingApiClientTests
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReportingApiClientTests));

        [Fact]
        public void AQueuedEventReachesTheServiceFoundThroughItsDescriptions()
        {
            var applicationId = Guid.NewGuid();
            using (var server = new ReportingServer())
            {
                var apiSender = new ApiSender(server.Uri, new JsonHttpSender(), TimeSpan.FromSeconds(10), Log);
                // The application id given to For here is what the assertions below expect in both
                // the request body and the header.
                using (var client = new ReportingApiClientBuilder(apiSender, Log).For(applicationId, "1.0").Build())
                {
                    client.EventsChannel.Send(EventReport.Create(new EventInfo("topic", "view", "category", "action", "label")), ReportDeliveryType.Queued);
                    // Flush is called so that the queued report is sent before WaitForEvents
                    // checks that the server received it.
                    client.EventsChannel.Flush();

                    Assert.True(server.WaitForEvents());
                }

                // The body is read only after the client has been disposed and the event has been
                // seen, so it holds the finished request.
                var request = JsonConvert.DeserializeObject<SendEventsRequest>(server.EventsBody);
                Assert.Equal(applicationId, request.AppInstance.ApplicationId);
                Assert.Equal(server.InstanceId, request.AppInstance.InstanceId);
                Assert.Equal("action", Assert.Single(request.EventsInfo).Path.Action);
                // The "N" format is the 32 hex digits with no hyphens, which is the form expected
                // in the header.
                Assert.Equal(applicationId.ToString("N"), server.AppIdHeader);
            }
        }

        /// <summary>A batch larger than the throttler's bucket leaves the queue once the bucket is full, and the next waits for the refill.</summary>
        [Fact]
        public void ABatchLargerThanTheThrottlersBucketIsDequeuedWhenTheBucketIsFull()
        {
            // The bucket holds 2 and refills over one minute, which is far longer than the test
            // runs, so nothing is refilled between the two Dequeue calls.
            var queue = new ChannelQueue<IEventReport>(new LeakyBucketThrottler(2, TimeSpan.FromMinutes(1)), Log);
            var report = EventReport.Create(new EventInfo("topic", "view", "category", "action", "label"));
            queue.Enqueue(new ChannelTask<IEventReport> {Reports = new[] {report, report, report}});
            queue.Enqueue(new ChannelTask<IEventReport> {Reports = new[] {report}});

            // The three-report batch is bigger than the bucket of 2 yet leaves whole (Length 3).
            // The single report after it gets null because the bucket cannot refill within the
            // test.
            Assert.Equal(3, queue.Dequeue(false)?.Reports.Length);
            Assert.Null(queue.Dequeue(false));
        }
    }
}
