/*
 * Groups sign-in settings: optional Swagger user credentials plus JWT, Facebook and Google
 * sections.
 */
namespace galneTra.Platform.Models.Settings
{
    using galneTra.Platform.Models.Settings.Definition;

    [Setting]
    public record class AuthSetting
    {
        public record class SwaggerUser(string Username, string Password);

        public SwaggerUser[]? SwaggerUsers { get; set; }

        public JwtSetting Jwt { get; set; }

        public FacebookSetting Facebook { get; set; }

        public GoogleSetting Google { get; set; }

        /// <summary>
        /// Creates every nested section up front, so Jwt, Facebook and Google start non-null while
        /// SwaggerUsers may stay null.
        /// </summary>
        public AuthSetting()
        {
            this.Jwt = new JwtSetting();
            this.Facebook = new FacebookSetting();   
            this.Google = new GoogleSetting();   
        }
    }
}
