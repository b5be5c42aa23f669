using VelteLix;
using Xunit;

namespace Game.Tests
{
    public class ProtoBufUtilTests
    {
        /// <summary>
        /// Round trip through protobuf bytes, checking each string field and the int field on the
        /// way back.
        /// </summary>
        [Fact]
        public void SendBeanRoundTripsThroughBytes()
        {
            BuySendBean bean = new BuySendBean { cmd = "buy", msgid = "7", allKind = "gun", goodsID = "g12", partsCount = 3 };

            byte[] bytes = ProtoBufUtil.toBytes(bean);
            BuySendBean back = (BuySendBean)ProtoBufUtil.toObject(bytes, typeof(BuySendBean));

            Assert.Equal("buy", back.cmd);
            Assert.Equal("7", back.msgid);
            Assert.Equal("gun", back.allKind);
            Assert.Equal("g12", back.goodsID);
            Assert.Equal(3, back.partsCount);
        }

        /// <summary>
        /// Null bytes, an empty array and a null type all give null rather than an exception.
        /// </summary>
        [Fact]
        public void NullAndEmptyInputGiveNull()
        {
            Assert.Null(ProtoBufUtil.toBytes(null));
            Assert.Null(ProtoBufUtil.toObject(null, typeof(BuySendBean)));
            Assert.Null(ProtoBufUtil.toObject(new byte[0], typeof(BuySendBean)));
            // A non-empty buffer still gives null once the target type is null.
            Assert.Null(ProtoBufUtil.toObject(new byte[] { 1 }, null));
        }
    }
}
