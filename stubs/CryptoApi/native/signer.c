/*
 * Stand-in for the parts of crypt32.dll's message functions that read and change a signed
 * message's signers (CMSG_CMS_SIGNER_INFO_PARAM, CMSG_SIGNER_AUTH_ATTR_PARAM,
 * CMSG_CTRL_DEL_SIGNER, CMSG_CTRL_ADD_CMS_SIGNER_INFO) and CryptEncodeObject of PKCS_ATTRIBUTES.
 */
#include "wincrypt.h"
#include <openssl/cms.h>

BOOL signer_info_param(CMS_ContentInfo *cms, CMS_SignerInfo *si, DWORD param, void *pv, DWORD *pcb)
{
	FAIL(CRYPT_E_INVALID_MSG_TYPE);
}

BOOL signer_control(CMS_ContentInfo *cms, DWORD type, const void *para)
{
	FAIL(CRYPT_E_INVALID_MSG_TYPE);
}

WINAPI BOOL CryptEncodeObject(DWORD enc, const char *type, const void *info, BYTE *out, DWORD *pcb)
{
	FAIL(CRYPT_E_BAD_ENCODE);
}
