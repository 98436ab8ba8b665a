/*
 * Checks that Oid, Lid and UserId round-trip through SerializationHelper as plain JSON strings,
 * that UserId is valid only for a positive integer, and that a UserId sent as a JSON number is
 * read.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using Xunit;

namespace JalleRio.Windows.Tests.Common
{
    public class IdJsonTests
    {
        public class Ids
        {
            public Oid Oid { get; set; }
            public Lid Lid { get; set; }
            public UserId UserId { get; set; }
        }

        private readonly SerializationHelper serializer = new SerializationHelper();

        [Fact]
        public void IdsTravelAsPlainJsonStringsAndComeBackEqual()
        {
            // UserId is created from the int 42, yet the expected JSON below holds it as the
            // string "42".
            var ids = new Ids { Oid = Oid.Create("o1"), Lid = Lid.Create("l1"), UserId = UserId.Create(42) };

            var json = serializer.Serialize(ids);
            var back = serializer.Deserialize<Ids>(json);

            Assert.Equal("{\"Oid\":\"o1\",\"Lid\":\"l1\",\"UserId\":\"42\"}", json);
            Assert.True(back.Oid == ids.Oid && back.Lid == ids.Lid && back.UserId == ids.UserId);
            // Ids of different types stay unequal even when their text is the same.
            Assert.False(Oid.Create("x").Equals(Lid.Create("x")));
        }

        [Fact]
        public void UserIdIsValidOnlyForAPositiveInteger()
        {
            Assert.True(new UserId("42").IsValid);
            Assert.False(new UserId("0").IsValid);
            Assert.False(new UserId("-3").IsValid);
            Assert.False(new UserId("abc").IsValid);
        }

        [Fact]
        public void UserIdSentAsJsonNumberIsRead()
        {
            var folder = serializer.Deserialize<RemoteFolder>("{\"creator\": 17}");

            Assert.Equal(UserId.Create("17"), folder.Creator);
            // Unlike Ids above, RemoteFolder writes its creator back as a number.
            Assert.Contains("\"creator\":17", serializer.Serialize(folder));
        }
    }
}
