/*
 * Static integer role-status codes: canMove is 0 by default, canAttack is 1 and canAttacked is 2.
 */
using UnityEngine;

namespace VelteLix
{
    public class RoleStatusEnum
	{
		public RoleStatusEnum()
		{
		}

        public static int canMove;
        public static int canAttack = 1;
        public static int canAttacked = 2;
    }
}
