/*
 * Stand-in for crypt32.dll's DPAPI (CryptProtectData, CryptUnprotectData): data is sealed with
 * AES-256-GCM under a random key kept in the stand-in's folder, one key for the current user and
 * one for the local machine (CRYPTPROTECT_LOCAL_MACHINE); the optional entropy is bound in as
 * additional data and the description is kept beside the sealed data.
 */
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <sys/stat.h>
#include <fcntl.h>
#include <unistd.h>
#include <openssl/rand.h>

#define CRYPTPROTECT_LOCAL_MACHINE 0x4
static const BYTE magic[8] = { 'D', 'P', 'A', 'P', 'I', 'S', 'I', '1' };

static int protect_key(int machine, BYTE key[32])
{
	char path[4096];
	snprintf(path, sizeof path, "%s", standin_dir());
	mkdir(path, 0700);
	snprintf(path, sizeof path, "%s/dpapi-%s.key", standin_dir(), machine ? "machine" : "user");
	FILE *f = fopen(path, "rb");
	if (f) {
		size_t n = fread(key, 1, 32, f);
		fclose(f);
		return n == 32;
	}
	if (RAND_bytes(key, 32) != 1)
		return 0;
	int fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0600);
	if (fd < 0) /* made meanwhile by another process */
		return (f = fopen(path, "rb")) && fread(key, 1, 32, f) == 32 && !fclose(f);
	int ok = write(fd, key, 32) == 32;
	close(fd);
	return ok;
}

static size_t wlen(const WCHAR *w)
{
	size_t n = 0;
	while (w && w[n])
		n++;
	return n;
}

/* Layout: magic, flags (4), description length in bytes (4), description (UTF-16), nonce (12), tag (16), sealed data. */
WINAPI BOOL CryptProtectData(const CRYPT_BLOB *in, const WCHAR *desc, const CRYPT_BLOB *entropy, void *reserved,
                             void *prompt, DWORD flags, CRYPT_BLOB *out)
{
	BYTE key[32];
	int machine = (flags & CRYPTPROTECT_LOCAL_MACHINE) != 0;
	if (!in || !out || !protect_key(machine, key))
		FAIL(ERROR_INVALID_PARAMETER);
	DWORD dl = (DWORD)(wlen(desc) * sizeof(WCHAR));
	size_t head = 8 + 4 + 4 + dl;
	size_t total = head + 12 + 16 + in->cbData;
	BYTE *r = malloc(total);
	memcpy(r, magic, 8);
	DWORD m = machine;
	memcpy(r + 8, &m, 4);
	memcpy(r + 12, &dl, 4);
	if (dl)
		memcpy(r + 16, desc, dl);
	BYTE *nonce = r + head, *tag = nonce + 12, *ct = tag + 16;
	RAND_bytes(nonce, 12);
	EVP_CIPHER_CTX *c = EVP_CIPHER_CTX_new();
	int n, ok = EVP_EncryptInit_ex(c, EVP_aes_256_gcm(), NULL, key, nonce);
	if (ok && entropy && entropy->cbData)
		ok = EVP_EncryptUpdate(c, NULL, &n, entropy->pbData, entropy->cbData);
	ok = ok && EVP_EncryptUpdate(c, NULL, &n, r, (int)head);
	ok = ok && EVP_EncryptUpdate(c, ct, &n, in->pbData, in->cbData);
	ok = ok && EVP_EncryptFinal_ex(c, ct + n, &n);
	ok = ok && EVP_CIPHER_CTX_ctrl(c, EVP_CTRL_GCM_GET_TAG, 16, tag);
	EVP_CIPHER_CTX_free(c);
	if (!ok) {
		free(r);
		FAIL(NTE_BAD_DATA);
	}
	out->cbData = (DWORD)total;
	out->pbData = r;
	return 1;
}

WINAPI BOOL CryptUnprotectData(const CRYPT_BLOB *in, WCHAR **desc, const CRYPT_BLOB *entropy, void *reserved,
                               void *prompt, DWORD flags, CRYPT_BLOB *out)
{
	if (!in || !out || in->cbData < 16 + 28 || memcmp(in->pbData, magic, 8) != 0)
		FAIL(NTE_BAD_DATA);
	DWORD machine, dl;
	memcpy(&machine, in->pbData + 8, 4);
	memcpy(&dl, in->pbData + 12, 4);
	size_t head = 16 + (size_t)dl;
	if (head + 28 > in->cbData)
		FAIL(NTE_BAD_DATA);
	BYTE key[32];
	if (!protect_key(machine != 0, key))
		FAIL(NTE_BAD_KEYSET);
	const BYTE *nonce = in->pbData + head, *tag = nonce + 12, *ct = tag + 16;
	int ctl = (int)(in->cbData - head - 28);
	BYTE *pt = malloc(ctl ? ctl : 1);
	EVP_CIPHER_CTX *c = EVP_CIPHER_CTX_new();
	int n, ok = EVP_DecryptInit_ex(c, EVP_aes_256_gcm(), NULL, key, nonce);
	if (ok && entropy && entropy->cbData)
		ok = EVP_DecryptUpdate(c, NULL, &n, entropy->pbData, entropy->cbData);
	ok = ok && EVP_DecryptUpdate(c, NULL, &n, in->pbData, (int)head);
	ok = ok && EVP_DecryptUpdate(c, pt, &n, ct, ctl);
	ok = ok && EVP_CIPHER_CTX_ctrl(c, EVP_CTRL_GCM_SET_TAG, 16, (void *)tag);
	int fn;
	ok = ok && EVP_DecryptFinal_ex(c, pt + n, &fn) > 0;
	EVP_CIPHER_CTX_free(c);
	if (!ok) {
		free(pt);
		FAIL(NTE_BAD_DATA);
	}
	if (desc) {
		*desc = malloc(dl + sizeof(WCHAR));
		memcpy(*desc, in->pbData + 16, dl);
		(*desc)[dl / sizeof(WCHAR)] = 0;
	}
	out->cbData = ctl;
	out->pbData = pt;
	return 1;
}
