/*
 * Plain record of a user's id, names, email address and picture bytes.
 */
using System;

namespace NorvaTro.Classes.JSON
{
    public class User
    {
        public String id;
        public String username;
        public String firstname;
        public String lastname;
        public String email;
        public byte[] picture;
    }
}
