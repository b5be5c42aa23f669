/*
 * Command names and action values for mail, item buy and use, and bag requests; each CMD_ constant
 * names a command, and the ACTION_ constants under it give the actions it takes.
 */
namespace VelteLix
{
    public class InterfaceConstant
    {

        public const string CMD_MAIL_MANIPULATION = "mailAction";
        public const string ACTION_MAIL_REFRESH = "refresh";
        /// <summary>
        /// ACTION_MAIL_REMOVE and ACTION_BAG_REMOVE share the text "remove", so a handler must
        /// check the command to tell them apart.
        /// </summary>
        public const string ACTION_MAIL_REMOVE = "remove";
        public const string ACTION_MAIL_READ = "read";
        public const string ACTION_MAIL_LIST = "mailList";


        public const string CMD_ITEMBUY = "itemBuy";
        public const string CMD_ITEMUSE = "itemUse";

        public const string CMD_BAG_ACTION = "bag_action";
        public const string ACTION_BAG_REQUIRE_ALL = "require_all";
        public const string ACTION_BAG_ADD = "add";
        public const string ACTION_BAG_REMOVE = "remove";
        public const string U71_BUY = "  ";


    }
}
