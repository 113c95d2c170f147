/* Stand-in for the camera maker's native libaes (SDK\Camera\Zs\dll\libaes.dll), which ZsAesSDK
 * imports to encrypt the passwords and keys written to a ZS camera. AES-128-CBC with PKCS7 padding
 * through OpenSSL's libcrypto, with the key and IV below; the cipher text travels as Base64.
 * Every function returns 0 on success and writes zero-terminated text into the caller's buffer;
 * non-zero when the input is missing or can't be decoded, or the result doesn't fit. */
#include <string.h>
#include <openssl/evp.h>

static const unsigned char aes_key[16] = "PkCfgLibAesKey01";
static const unsigned char aes_iv[16] = "PkCfgLibAesIv-01";

/* One AES pass; enc 1 encrypts, 0 decrypts. Returns the output length or -1. */
static int aes_run(int enc, const unsigned char *in, int in_len, unsigned char *out)
{
    int n = 0, tail = 0, ok;
    EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
    if (ctx == NULL)
        return -1;
    ok = EVP_CipherInit_ex(ctx, EVP_aes_128_cbc(), NULL, aes_key, aes_iv, enc)
        && EVP_CipherUpdate(ctx, out, &n, in, in_len)
        && EVP_CipherFinal_ex(ctx, out + n, &tail);
    EVP_CIPHER_CTX_free(ctx);
    return ok ? n + tail : -1;
}

static int encrypt_b64(const char *plain, unsigned char *cipher, int cipher_len)
{
    if (plain == NULL || cipher == NULL)
        return 1;
    int len = (int)strlen(plain);
    int need = ((len / 16 + 1) * 16 + 2) / 3 * 4 + 1;
    if (cipher_len < need)
        return 2;
    unsigned char raw[len + 16];
    int n = aes_run(1, (const unsigned char *)plain, len, raw);
    if (n < 0)
        return 3;
    EVP_EncodeBlock(cipher, raw, n);
    return 0;
}

int aes_data(const char *data, unsigned char *result, int result_len)
{
    return encrypt_b64(data, result, result_len);
}

int EncryptAesB64UserInfo(const char *plain, unsigned char *cipher, int cipher_len)
{
    return encrypt_b64(plain, cipher, cipher_len);
}

int DecryptAesB64UserInfo(const char *cipher, unsigned char *plain, int plain_len)
{
    if (cipher == NULL || plain == NULL)
        return 1;
    int len = (int)strlen(cipher);
    if (len == 0 || len % 4 != 0)
        return 2;
    unsigned char raw[len / 4 * 3 + 1], out[len / 4 * 3 + 16];
    int n = EVP_DecodeBlock(raw, (const unsigned char *)cipher, len);
    if (n < 0)
        return 2;
    n -= (cipher[len - 1] == '=') + (cipher[len - 2] == '=');
    if (n == 0 || n % 16 != 0)
        return 2;
    int m = aes_run(0, raw, n, out);
    if (m < 0)
        return 3;
    if (m + 1 > plain_len)
        return 4;
    memcpy(plain, out, m);
    plain[m] = 0;
    return 0;
}
