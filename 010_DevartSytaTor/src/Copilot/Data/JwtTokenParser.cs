namespace Devart.SytaTor.Copilot.Data
{
	using System.Collections.Generic;
	using System.IdentityModel.Tokens.Jwt;
	using System.Security.Claims;

	/// <summary>
	/// Reads the sign-in token the AI Assistant service gives (a JWT); the token is not validated
	/// here, the service checks it on every call.
	/// </summary>
	public class JwtTokenParser
	{
		private readonly JwtSecurityToken token;

		public JwtTokenParser(string jwtToken)
		{
			token = new JwtSecurityTokenHandler().ReadJwtToken(jwtToken);
		}

		/// <summary>
		/// The licence the token was given for: its subject.
		/// </summary>
		public string LicenseNumber => token.Subject;

		public IEnumerable<Claim> Claims => token.Claims;
	}
}
