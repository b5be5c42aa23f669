namespace VelteLix
{
    // One row of the gun advancement table (GunUpGridXMLBeanParser), keyed by
    // gunId + tier + step, e.g. "WQ100213".
    public class GunUpGridXMLBean
    {
        public string ID;
        public string gunId;
        public string gunName;
        public int gunUpGrideType;
        public int gunStart;
        public string gunUpGrideName;
        public string attackName;
        public int attackPropety;
        public string speedName;
        public int speedPropety;
        public string accurateName;
        public int accuratePropety;
        public string volumeName;
        public int volumePropety;
        public string effect;
        public int money;
        public int isNope;

        // The arguments in the parser's column order; numbers come as text.
        public void init(string ID, string gunId, string gunName, string gunUpGrideType, string gunStart,
            string gunUpGrideName, string attackName, string attackPropety, string speedName, string speedPropety,
            string accurateName, string accuratePropety, string volumeName, string volumePropety,
            string effect, string money, string isNope)
        {
            // "this." is needed because the parameters share the fields' names. Without it each
            // line would assign a parameter to itself and leave the field unset.
            this.ID = ID;
            this.gunId = gunId;
            this.gunName = gunName;
            // Only these eight number columns go through StringUtil.chgInt. The names and effect
            // stay text exactly as read.
            this.gunUpGrideType = StringUtil.chgInt(gunUpGrideType);
            this.gunStart = StringUtil.chgInt(gunStart);
            this.gunUpGrideName = gunUpGrideName;
            this.attackName = attackName;
            this.attackPropety = StringUtil.chgInt(attackPropety);
            this.speedName = speedName;
            this.speedPropety = StringUtil.chgInt(speedPropety);
            this.accurateName = accurateName;
            this.accuratePropety = StringUtil.chgInt(accuratePropety);
            this.volumeName = volumeName;
            this.volumePropety = StringUtil.chgInt(volumePropety);
            this.effect = effect;
            this.money = StringUtil.chgInt(money);
            this.isNope = StringUtil.chgInt(isNope);
        }
    }
}
